/*
 * Changes a WCF channel's operation timeout for a limited scope. The original timeout is saved
 * when the object is created and restored when it is disposed. A using block around the calls
 * therefore brings the timeout back even if a call throws.
 */
using System;
using System.ServiceModel;

namespace Priredor.TORBEVIK.Modules.Common.Data.ServiceAgents
{
    public class ClientChannelTweaker : IDisposable
    {
        private TimeSpan originalTimeOut;
        private IClientChannel channel;

        public ClientChannelTweaker(IClientChannel channel, TimeSpan timeOut)
        {
            this.channel = channel;
            // The saved value must be read before the new timeout is set below. Otherwise Dispose
            // would restore the temporary value.
            originalTimeOut = channel.OperationTimeout;
            channel.OperationTimeout = timeOut;
        }

        public void Dispose()
        {
            channel.OperationTimeout = originalTimeOut;
        }
    }
}
