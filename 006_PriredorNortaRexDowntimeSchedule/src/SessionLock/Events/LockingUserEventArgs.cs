/*
 * Event data carrying an integer time to lock, which stays zero when the parameterless constructor
 * is used.
 */
using System;

namespace Priredor.NortaRex.DowntimeScheduler.Client.SessionLock.Events
{
    public class LockingUserEventArgs : EventArgs
    {
        public int TimeToLock { get; set; }

        public LockingUserEventArgs()
        {
        }

        public LockingUserEventArgs(int timeToLock)
        {
            TimeToLock = timeToLock;
        }
    }
}
