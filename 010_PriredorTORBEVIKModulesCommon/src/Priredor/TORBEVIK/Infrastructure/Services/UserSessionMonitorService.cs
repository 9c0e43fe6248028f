/*
 * Talks to a session-monitoring process over named pipes. NotifyActivity sends one timestamped
 * activity line to a per-session pipe. StartServer opens a status pipe on a background task, which
 * turns incoming commands into lock, locking and unlock events or ends the process. Pipe names
 * include the lowercased session GUID, and the status pipe name also includes the process ID.
 */
using Priredor.TORBEVIK.Modules.Common.Events;
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using System.Globalization;
using System.Reflection;

namespace Priredor.TORBEVIK.Infrastructure.Services
{
    public class UserSessionMonitorService
    {
        private static readonly string _namedPipeActivityTemplate = "TORBEVIKClientNotificationActivityPipe_User_{0}";
        private static readonly string _namedPipeStatusTemplate = "TORBEVIKClientNotificationStatusPipe_User_{0}_{1}";
        private static readonly string _messageTemplate = "Activity_User@{0}@{1}";
        private static readonly string _timeStampFormat = "O";

        private const string ACTION_LOCK = "LOCK";
        private const string ACTION_LOCKING = "LOCKING";
        private const string ACTION_UNLOCK = "UNLOCK";
        private const string ACTION_CLOSE = "CLOSE";
        private const string ACTION_PING = "PING";

        /// <summary>
        /// Each event starts with an empty handler, so raising it never finds null.
        /// </summary>
        public event EventHandler<IdleUserEventArgs> LockedEvent = (e, t) => { };
        public event EventHandler<UnlockUserEventArgs> UnlockedEvent = (e, t) => { };
        public event EventHandler<LockingUserEventArgs> LockingEvent = (e, t) => { };


        public void NotifyActivity(string sessionGuid, DateTime activityTime)
        {
            try
            {
                // Only the pipe name lowercases the GUID; the message keeps it as given.
                using (var pipeClient = new NamedPipeClientStream(string.Format(_namedPipeActivityTemplate, sessionGuid.ToLower())))
                {
                    // Waits at most 100 ms for the server.
                    pipeClient.Connect(100);

                    StreamWriter sw = new StreamWriter(pipeClient);
                    // Produces, for example, 'Activity_User@' plus the GUID, '@' and the
                    // round-trip 'O' timestamp in invariant culture.
                    var message = string.Format(_messageTemplate, sessionGuid, activityTime.ToString(_timeStampFormat, CultureInfo.InvariantCulture));

                    sw.WriteLine(message);
                    sw.Flush();

                    Console.WriteLine("Server activity notified");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(MethodBase.GetCurrentMethod().Name + ": Couldn't notify activity. Reason:" + e.Message);
                // Any failure, including no server answering within the timeout, ends the process
                // with exit code 1.
                Environment.Exit(1);
            }

        }

        public void StartServer(string sessionGuid, string processId)
        {
            // Returns at once; the status server runs on a thread-pool task.
            Task.Run(() => SessionStatusNotification(sessionGuid, processId));
        }

        public void SessionStatusNotification(string sessionGuid, string processId)
        {
            try
            {

                using (var statusPipeServer = new NamedPipeServer(string.Format(_namedPipeStatusTemplate, sessionGuid.ToLower(), processId)))
                {
                    statusPipeServer.newRequestEvent += (s, e) =>
                    {
                        // The reply is always OK, and it is set before the command is handled.
                        e.Response = "OK";
                        HandleNotification(e.Request);
                    };

                    // Keeps the using block, and so the pipe server, alive until the process
                    // exits.
                    while (true)
                    {
                        Task.Delay(500).Wait();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(MethodBase.GetCurrentMethod().Name + ": Couldn't check user status. Reason:" + e.Message);
            }
        }

        private void HandleNotification(string message)
        {
            // Text before the first '@' is the action. Content is taken only when there are
            // exactly two parts, so 'LOCKING@30' gives 30 and 'LOCK' gives an empty string.
            var messageParts = message.Split('@');
            var action = messageParts[0];
            var content = messageParts.Length == 2 ? messageParts[1] : string.Empty;

            switch (action)
            {
                case ACTION_LOCK: OnUserLocked(content); break;
                case ACTION_LOCKING: OnLockingUser(content); break;
                case ACTION_UNLOCK: OnUnLockedUser(content); break;
                // CLOSE ends the whole process with exit code 0.
                case ACTION_CLOSE: Environment.Exit(0); break;
                // PING and unknown actions are ignored.
                case ACTION_PING:
                default: break;
            }
        }

        public void OnUserLocked(string message)
        {
            try
            {
                // Exceptions from subscribers are caught and logged here, so they do not reach the
                // pipe handler.
                LockedEvent?.Invoke(this, new IdleUserEventArgs(message));
            }
            catch (Exception e)
            {
                Console.WriteLine("Error on OnIdleUser. Reason:" + e.Message);
            }
        }

        public void OnUnLockedUser(string message)
        {
            try
            {
                UnlockedEvent?.Invoke(this, new UnlockUserEventArgs(message));
            }
            catch (Exception e)
            {
                Console.WriteLine("Error on OnUnLockedUser. Reason: " + e.Message);
            }
        }

        public void OnLockingUser(string message)
        {
            try
            {
                // Non-numeric content makes int.Parse throw; the error is logged and the event is
                // not raised.
                var timeToLock = int.Parse(message);
                LockingEvent?.Invoke(this, new LockingUserEventArgs(timeToLock));
            }
            catch (Exception e)
            {
                Console.WriteLine("Error on OnLockingUser. Reason: " + e.Message);
            }
        }
    }
}
