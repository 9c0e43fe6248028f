/*
 * Creates a WCF client channel wrapper for one of the known service contracts. Each supported
 * interface gets a binding built from the database version in StartupArgs and the given IP
 * address. It also gets the endpoint address that the configuration factory returns for that
 * interface. StartupArgs.DbVersion must therefore be set before any channel is created. Interfaces
 * are matched by exact type, and any other interface throws an ArgumentException.
 */
using System;
using System.ServiceModel;
using Priredor.TORBEVIK.Contracts.Configuration;
using Priredor.TORBEVIK.Contracts.Interfaces;
using Priredor.TORBEVIK.Contracts.Interfaces.Common;
using Priredor.TORBEVIK.Modules.Common.Entities;

namespace Priredor.TORBEVIK.Modules.Common.Data.ServiceAgents
{
    public class ServiceAgentLocator
    {
        public static ClientChannelWrapper<TInterface> CreateServiceInstance<TInterface>(string ipAddress) where TInterface : class
        {
            // All branches build the binding the same way. They differ only in which interface's
            // endpoint address they ask for. A new service needs its own branch here.
            if (typeof(TInterface) == typeof(IContractLoadAndPowerService))
            {
                return new ClientChannelWrapper<TInterface>(ConfigurationFactory.CreateBinding(StartupArgs.DbVersion, ipAddress), new EndpointAddress(ConfigurationFactory.GetEndpointAddress<IContractLoadAndPowerService>(ipAddress)));
            }
            else if (typeof(TInterface) == typeof(IContractYieldService))
            {
                return new ClientChannelWrapper<TInterface>(ConfigurationFactory.CreateBinding(StartupArgs.DbVersion, ipAddress), new EndpointAddress(ConfigurationFactory.GetEndpointAddress<IContractYieldService>(ipAddress)));
            }
            else if (typeof(TInterface) == typeof(IContractPowerCurveService))
            {
                return new ClientChannelWrapper<TInterface>(ConfigurationFactory.CreateBinding(StartupArgs.DbVersion, ipAddress), new EndpointAddress(ConfigurationFactory.GetEndpointAddress<IContractPowerCurveService>(ipAddress)));
            }
            else if (typeof(TInterface) == typeof(IContractCommonService))
            {
                return new ClientChannelWrapper<TInterface>(ConfigurationFactory.CreateBinding(StartupArgs.DbVersion, ipAddress), new EndpointAddress(ConfigurationFactory.GetEndpointAddress<IContractCommonService>(ipAddress)));
            }

            // This is reached only when TInterface matches none of the four contracts, and the
            // message names the requested type.
            throw new ArgumentException($"No service with interface {typeof(TInterface)} is available");
        }
    }
}
