/*
 * Event data carrying one request string; the parameterless constructor leaves Request null until
 * it is set.
 */
using System;

namespace Priredor.NortaRex.DowntimeScheduler.Client.SessionLock.Events
{
    public class IdleUserEventArgs : EventArgs
    {
        public string Request { get; set; }

        public IdleUserEventArgs()
        {
        }

        public IdleUserEventArgs(string request)
        {
            Request = request;
        }
    }
}
