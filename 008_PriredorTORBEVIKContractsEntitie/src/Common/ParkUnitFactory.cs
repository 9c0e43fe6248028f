/*
 * Creates the park unit subclass that matches a device type and copies the shared fields into it.
 */
namespace Priredor.TORBEVIK.Contracts.Entities.Common
{
    public class ParkUnitFactory
    {
        /// <summary>
        /// Device is not assigned here because each subclass constructor sets it. A deviceType
        /// value outside the four named members, such as (ContractDeviceType)7, falls through the
        /// switch and returns null, which callers must handle.
        /// </summary>
        public static ContractParkUnit CreateParkUnit(int id, string title, string serialNumber, int unitTypeId, string unitTypeTitle, ContractDeviceType deviceType)
        {
            switch (deviceType)
            {
                case ContractDeviceType.SubStation:
                    return new ContractSubStation { Id = id, SerialNumber = serialNumber, Title = title, UnitTypeId = unitTypeId, UnitTypeTitle = unitTypeTitle };
                case ContractDeviceType.GridStation:
                    return new ContractGridStation { Id = id, SerialNumber = serialNumber, Title = title, UnitTypeId = unitTypeId, UnitTypeTitle = unitTypeTitle };
                case ContractDeviceType.MetrologicalStation:
                    return new ContractMeteorologicalStation { Id = id, SerialNumber = serialNumber, Title = title, UnitTypeId = unitTypeId, UnitTypeTitle = unitTypeTitle };
                case ContractDeviceType.Turbine:
                    return new ContractTurbine { Id = id, SerialNumber = serialNumber, Title = title, UnitTypeId = unitTypeId, UnitTypeTitle = unitTypeTitle };
            }
            return null;
    }
    }
}
