/*
 * Checks both pipe channels of UserSessionMonitorService. For activity notices, the service
 * connects as a client to a pipe named from the lower-cased user guid and writes one line. For
 * lock status, the service hosts a server that reads one line per connection, raises the matching
 * lock event and answers OK. Pipe names and message text must match exactly.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using Priredor.TORBEVIK.Infrastructure.Services;
using Priredor.TORBEVIK.Modules.Common.Events;
using Xunit;

namespace Suite.Tests.Part010
{
    public class SessionLockTests
    {
        [Fact]
        public void NotifyActivity_WritesTheActivityMessageOnTheActivityPipe()
        {
            var guid = Guid.NewGuid().ToString().ToUpper();
            var time = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);
            using (var companion = new NamedPipeServerStream("TORBEVIKClientNotificationActivityPipe_User_" + guid.ToLower(), PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
            {
                // Listening starts before NotifyActivity so that the service's client connect
                // finds a server; the asynchronous option allows the begin and end pair.
                var connected = companion.BeginWaitForConnection(null, null);

                new UserSessionMonitorService().NotifyActivity(guid, time);

                companion.EndWaitForConnection(connected);
                // The guid keeps its upper case in the message, and the time is written in
                // round-trip format with seven fractional digits and a Z for UTC.
                Assert.Equal("Activity_User@" + guid + "@2026-03-04T05:06:07.0000000Z", new StreamReader(companion).ReadLine());
            }
        }

        [Fact]
        public void StatusPipe_RaisesTheLockEventsAndAnswersOk()
        {
            var guid = Guid.NewGuid().ToString().ToUpper();
            var service = new UserSessionMonitorService();
            string locked = null, unlocked = null;
            int? timeToLock = null;
            var raised = 0;
            service.LockedEvent += (s, e) => { locked = e.Request; raised++; };
            service.UnlockedEvent += (s, e) => { unlocked = e.Request; raised++; };
            service.LockingEvent += (s, e) => { timeToLock = e.TimeToLock; raised++; };
            service.StartServer(guid, "4242");
            // The status pipe name adds the port string after the lower-cased guid.
            var pipe = "TORBEVIKClientNotificationStatusPipe_User_" + guid.ToLower() + "_4242";

            // Each handler's value is checked right after the answer, so the event is expected to
            // be raised before OK comes back.
            Assert.Equal("OK", Send(pipe, "LOCK@idle"));
            Assert.Equal("idle", locked);
            Assert.Equal("OK", Send(pipe, "LOCKING@30"));
            Assert.Equal(30, timeToLock);
            Assert.Equal("OK", Send(pipe, "UNLOCK@user"));
            Assert.Equal("user", unlocked);
            Assert.Equal(3, raised);

            // An unknown command and a LOCKING value that is not a number still get OK but raise
            // no event, so the count stays at three.
            Assert.Equal("OK", Send(pipe, "PING"));
            Assert.Equal("OK", Send(pipe, "LOCKING@soon"));
            Assert.Equal(3, raised);
        }

        private static string Send(string pipeName, string message)
        {
            using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
            {
                // Connect waits up to five seconds for the server, then fails instead of hanging.
                client.Connect(5000);
                var writer = new StreamWriter(client);
                writer.WriteLine(message);
                // Without the flush the line stays in the writer's buffer, and both sides block on
                // each other.
                writer.Flush();
                return new StreamReader(client).ReadLine();
            }
        }
    }
}
