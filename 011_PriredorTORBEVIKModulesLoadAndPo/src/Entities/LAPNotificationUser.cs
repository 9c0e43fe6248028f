/*
 * Record of one notified user and how they are reached; the SMS, email and QSL flags are fixed at
 * construction and have no public setters.
 */
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Entities
{
    public class LAPNotificationUser
    {
        public LAPNotificationUser(IUser user, bool smsUsed, bool emailUsed, bool qslUsed)
        {
            this.User = user;
            this.SMSUsed = smsUsed;
            this.EmailUsed = emailUsed;
            this.QSLUsed = qslUsed;
        }

        public IUser User { get; private set; }
        public bool SMSUsed { get; private set; }
        public bool EmailUsed { get; private set; }
        public bool QSLUsed { get; private set; }
    }
}
