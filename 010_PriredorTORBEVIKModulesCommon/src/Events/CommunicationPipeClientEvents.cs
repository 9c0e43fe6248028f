/*
 * Event argument classes that carry a request string, a response for pipe messages, or a lock
 * delay. Each has a parameterless constructor and one that sets its main value, and every property
 * can also be set afterwards.
 */
using System;

namespace Priredor.TORBEVIK.Modules.Common.Events
{
    public class PipeMsgEventArgs : EventArgs
    {
        public string Request { set; get; }
        /// <summary>
        /// Has a public setter, so a handler can write a reply into the same args object that the
        /// raiser holds.
        /// </summary>
        public string Response { set; get; }

        public PipeMsgEventArgs(){}

        public PipeMsgEventArgs(string request)
        {
            this.Request = request;
        }

    }

    public class LockingUserEventArgs : EventArgs
    {
        /// <summary>
        /// A plain int with no unit or range check in this code.
        /// </summary>
        public int TimeToLock { set; get; }

        public LockingUserEventArgs() { }

        public LockingUserEventArgs(int timeToLock)
        {
            this.TimeToLock = timeToLock;
        }
    }

    public class UnlockUserEventArgs : EventArgs
    {
        public string Request { set; get; }

        public UnlockUserEventArgs() { }

        public UnlockUserEventArgs(string request)
        {
            this.Request = request;
        }

    }

    public class IdleUserEventArgs : EventArgs
    {
        public string Request { set; get; }

        public IdleUserEventArgs() { }

        public IdleUserEventArgs(string request)
        {
            this.Request = request;
        }
    }
}
