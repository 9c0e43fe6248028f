/*
 * Turns park units received through the service contract into client-side IParkUnit objects built
 * by ParkUnitFactory; the reverse direction throws NotSupportedException.
 */
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Infrastructure.EntityTranslators;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.Common.EntityTranslators
{
    /// <summary>
    /// Conversion of ContractParkUnit to IParkUnit
    /// </summary>
    public class ParkUnitTranslator : EntityMapperTranslator<IParkUnit, ContractParkUnit>
    {
        public override bool CanTranslate(System.Type targetType, System.Type sourceType)
        {
            // Claims requests whose source derives from ContractParkUnit and whose target is
            // compatible with IParkUnit, including subtypes. All other type pairs are left to the
            // base class.
            if (typeof(ContractParkUnit).IsAssignableFrom(sourceType) && typeof(IParkUnit).IsAssignableFrom(targetType))
            {
                return true;
            }

            return base.CanTranslate(targetType, sourceType);
        }

        protected override ContractParkUnit TranslateToImport(IEntityTranslatorService service, IParkUnit value, object[] param)
        {
            throw new System.NotSupportedException();
        }

        protected override IParkUnit TranslateToExport(IEntityTranslatorService service, ContractParkUnit value)
        {
            return Entities.ParkUnitFactory.CreateParkUnit(value.Id, value.Title, value.SerialNumber, value.UnitTypeTitle, (DeviceType)value.Device);
        }
    }
}
