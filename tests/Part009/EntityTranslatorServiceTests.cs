using System;
using Priredor.TORBEVIK.Infrastructure.EntityTranslators;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Infrastructure.Services;
using Xunit;

namespace Suite.Tests.Part009
{
    public class EntityTranslatorServiceTests
    {
        private class NumberTranslator : EntityMapperTranslator<int, string>
        {
            private readonly int offset;

            public NumberTranslator(int offset)
            {
                this.offset = offset;
            }

            protected override int TranslateToExport(IEntityTranslatorService service, string value)
            {
                return int.Parse(value) + offset;
            }
        }

        [Fact]
        public void Translate_UsesFirstTranslatorThatAcceptsThePair_AndDispatchesOnTheSource()
        {
            IEntityTranslatorService service = new EntityTranslatorService();
            var first = new NumberTranslator(0);
            service.RegisterEntityTranslator(first);
            service.RegisterEntityTranslator(new NumberTranslator(100));

            Assert.True(service.CanTranslate<int, string>());
            Assert.True(service.CanTranslate<string, int>());
            Assert.Equal(7, service.Translate<int>("7"));
            // The import direction is not overridden by this translator.
            Assert.Throws<NotSupportedException>(() => service.Translate<string>(7));

            service.RemoveEntityTranslator(first);
            Assert.Equal(107, service.Translate<int>("7"));
        }

        [Fact]
        public void Translate_Throws_WhenNoTranslatorFits()
        {
            IEntityTranslatorService service = new EntityTranslatorService();
            service.RegisterEntityTranslator(new NumberTranslator(0));

            Assert.False(service.CanTranslate(typeof(long), typeof(string)));
            var error = Assert.Throws<ArgumentException>(() => service.Translate<long>("7"));
            Assert.Contains("System.Int64", error.Message);
        }
    }
}
