/*
 * Event data carrying a single request string; Request stays null unless the second constructor or
 * the setter is used.
 */
using System;

namespace Priredor.NortaRex.DowntimeScheduler.Client.SessionLock.Events
{
    public class UnlockUserEventArgs : EventArgs
    {
        public string Request { get; set; }

        public UnlockUserEventArgs()
        {
        }

        public UnlockUserEventArgs(string request)
        {
            Request = request;
        }
    }
}
