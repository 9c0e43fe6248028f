/*
 * Registers how user data moves from the ContractUser service contract to the local IUser entity.
 * It accepts any source type assignable to ContractUser and any target type assignable to IUser,
 * and otherwise leaves the decision to the base translator. The result is a new User built field
 * by field from the contract.
 */
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Infrastructure.EntityTranslators;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.Common.EntityTranslators
{
    public class UserTranslator : EntityMapperTranslator<IUser, ContractUser>
    {
        /// <summary>
        /// Answers true whenever the source can be treated as a ContractUser and the target as an
        /// IUser, even if the base class's own type pairing would not match.
        /// </summary>
        public override bool CanTranslate(System.Type targetType, System.Type sourceType)
        {
            if ((typeof(ContractUser).IsAssignableFrom(sourceType)) && (typeof(IUser).IsAssignableFrom(targetType)))
            {
                return true;
            }

            return base.CanTranslate(targetType, sourceType);
        }

        protected override IUser TranslateToExport(IEntityTranslatorService service, ContractUser value)
        {
            // All six contract fields are copied into a new User, so later changes to the contract
            // object do not reach it.
            return new User(value.Id, value.Initials, value.FirstName, value.SurName, value.Organisation,
                value.EmailAddress);
        }
    }
}
