/*
 * Checks the static configuration factories against fixed inputs. For a database version string
 * and a host, it checks which WCF binding type and which service addresses ConfigurationFactory
 * returns. It also checks which park unit subtype ParkUnitFactory builds for each device type.
 * Both version tests share the address checks, so each version case must give the same five http
 * URIs on port 8006. The factories are called statically, so the tests share no state and need no
 * setup.
 */
using System;
using System.ServiceModel;
using Priredor.TORBEVIK.Contracts.Configuration;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Contracts.Interfaces;
using Priredor.TORBEVIK.Contracts.Interfaces.Common;
using Xunit;

namespace Suite.Tests.Part008
{
    public class ConfigurationFactoryTests
    {
        /// <summary>
        /// Each contract interface has its own path under /dataprovider/services/ with a trailing
        /// slash. A change to any path or to the port breaks both version tests.
        /// </summary>
        private static void AssertPlainEndpoints()
        {
            Assert.Equal(new Uri("http://127.0.0.1:8006/dataprovider/services/LoadAndPowerService/"), ConfigurationFactory.GetEndpointAddress<IContractLoadAndPowerService>("127.0.0.1"));
            Assert.Equal(new Uri("http://127.0.0.1:8006/dataprovider/services/PowerCurveService/"), ConfigurationFactory.GetEndpointAddress<IContractPowerCurveService>("127.0.0.1"));
            Assert.Equal(new Uri("http://127.0.0.1:8006/dataprovider/services/YieldService/"), ConfigurationFactory.GetEndpointAddress<IContractYieldService>("127.0.0.1"));
            Assert.Equal(new Uri("http://127.0.0.1:8006/dataprovider/services/CommonService/"), ConfigurationFactory.GetEndpointAddress<IContractCommonService>("127.0.0.1"));
            Assert.Equal(new Uri("http://127.0.0.1:8006/dataprovider/services/SecurityService/"), ConfigurationFactory.GetEndpointAddress<IContractSecurityService>("127.0.0.1"));
        }

        [Fact]
        public void BelowSecureVersion_PlainBindingAndAddresses()
        {
            // 3.29.9 sits just under 3.30.0, so this pins the case just below the secure version.
            // MaxReceivedMessageSize is expected at int.MaxValue, the largest receive limit the
            // property can hold.
            var binding = Assert.IsType<BasicHttpBinding>(ConfigurationFactory.CreateBinding("3.29.9", "127.0.0.1"));
            Assert.Equal(int.MaxValue, binding.MaxReceivedMessageSize);
            AssertPlainEndpoints();
            // A type that is not one of the service contracts gets an ArgumentException rather
            // than some default address.
            Assert.Throws<ArgumentException>(() => ConfigurationFactory.GetEndpointAddress<IDisposable>("127.0.0.1"));
        }

        [Fact]
        public void SecureVersion_NoTlsProbeAnswer_PlainBindingAndAddresses()
        {
            Assert.IsType<BasicHttpBinding>(ConfigurationFactory.CreateBinding("3.30.0", "127.0.0.1"));
            AssertPlainEndpoints();
        }

        [Fact]
        public void ParkUnitFactory_MakesTheSubtypeOfEachDeviceType()
        {
            Assert.IsType<ContractTurbine>(ParkUnitFactory.CreateParkUnit(1, "T", "S", 2, "UT", ContractDeviceType.Turbine));
            Assert.IsType<ContractMeteorologicalStation>(ParkUnitFactory.CreateParkUnit(1, "T", "S", 2, "UT", ContractDeviceType.MetrologicalStation));
            Assert.IsType<ContractGridStation>(ParkUnitFactory.CreateParkUnit(1, "T", "S", 2, "UT", ContractDeviceType.GridStation));
            // Only the SubStation case checks that all five arguments land on the matching
            // properties.
            var unit = Assert.IsType<ContractSubStation>(ParkUnitFactory.CreateParkUnit(4, "Sub", "SN4", 7, "Station", ContractDeviceType.SubStation));
            Assert.Equal(4, unit.Id);
            Assert.Equal("Sub", unit.Title);
            Assert.Equal("SN4", unit.SerialNumber);
            Assert.Equal(7, unit.UnitTypeId);
            Assert.Equal("Station", unit.UnitTypeTitle);
            // An undefined device type value gives null rather than an exception.
            Assert.Null(ParkUnitFactory.CreateParkUnit(1, "T", "S", 2, "UT", (ContractDeviceType)99));
        }
    }
}
