/*
 * Owns a channel factory and one channel to a service contract. Service is the channel typed as the
 * contract, Channel the same channel as IClientChannel.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Priredor.TORBEVIK.Modules.Common.Data.ServiceAgents
{
    public class ClientChannelWrapper<T> where T : class
    {
        private readonly ChannelFactory<T> factory;
        private readonly T service;

        public ClientChannelWrapper(Binding binding, EndpointAddress endpointAddress)
        {
            factory = new ChannelFactory<T>(binding, endpointAddress);
            service = factory.CreateChannel();
        }

        public T Service
        {
            get { return service; }
        }

        public IClientChannel Channel
        {
            get { return (IClientChannel)service; }
        }
    }
}
