/*
 * Event data for one pipe message, holding the request that was received and a response string for
 * the handler to fill in.
 */
using System;

namespace Priredor.NortaRex.DowntimeScheduler.Client.SessionLock.Events
{
    public class PipeMsgEventArgs : EventArgs
    {
        public string Request { get; set; }
        public string Response { get; set; }

        public PipeMsgEventArgs()
        {
        }

        public PipeMsgEventArgs(string request)
        {
            Request = request;
        }
    }
}
