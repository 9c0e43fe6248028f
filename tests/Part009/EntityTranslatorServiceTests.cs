using System;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Infrastructure.Services;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.EntityTranslators;
using Xunit;

namespace Suite.Tests.Part009
{
    public class EntityTranslatorServiceTests
    {
        [Fact]
        public void Translate_Throws_WhenNoTranslatorFits()
        {
            IEntityTranslatorService service = new EntityTranslatorService();
            service.RegisterEntityTranslator(new UserTranslator());
            service.RegisterEntityTranslator(new ParkUnitTranslator());
            service.RegisterEntityTranslator(new ReportProfileTranslator());

            Assert.False(service.CanTranslate(typeof(ContractUser), typeof(User)));
            var error = Assert.Throws<ArgumentException>(() => service.Translate<ContractUser>(new User(3, "JS", "Jan", "Smit", "Ops", "js@example.org")));
            Assert.Contains(typeof(ContractUser).FullName, error.Message);
        }
    }
}
