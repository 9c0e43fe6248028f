/*
 * Registers a doubling job on BackgroundTaskService, runs it, then unregisters it. Along the way
 * it collects each BackgroundTaskChangedEvent list published through the event aggregator. The
 * aggregator is registered in the container before the service is created from that container.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Priredor.TORBEVIK.Modules.Common.Business.Services;
using Priredor.TORBEVIK.Modules.Common.Events;
using Xunit;

namespace Suite.Tests.Part010
{
    public class BackgroundTaskServiceTests
    {
        [Fact]
        public void RegisterRunAndUnregister_RunsTheJob_AndPublishesEachChange()
        {
            var container = new UnityContainer();
            var aggregator = new EventAggregator();
            container.RegisterInstance<IEventAggregator>(aggregator);
            var published = new List<List<BackgroundTaskMeta>>();
            aggregator.GetEvent<BackgroundTaskChangedEvent>().Subscribe(published.Add);

            var service = new BackgroundTaskService(container);
            // The completion handler may run after RunTask returns. It records the sender and
            // result and sets this event, and the wait gives up after ten seconds.
            var done = new ManualResetEventSlim();
            object sender = null;
            object result = null;
            service.RegisterTask("sync", "Synchronise files", (s, e) => e.Result = (int)e.Argument * 2,
                (s, e) => { sender = s; result = e.Result; done.Set(); });

            service.RunTask("sync", 21);
            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            // The 21 passed to RunTask arrives as e.Argument, so the result is 42.
            Assert.Equal(42, result);
            Assert.Equal("sync", ((BackgroundTask)sender).Name);

            Assert.Throws<ArgumentException>(() => service.RegisterTask("sync", "again", (s, e) => { }, (s, e) => { }));
            service.UnRegisterTask("sync");
            Assert.Throws<ArgumentException>(() => service.RunTask("sync", null));

            // There are two publications: the one-task list on register and an empty list on
            // unregister. Running the task and the rejected duplicate publish nothing.
            Assert.Equal(2, published.Count);
            Assert.Equal("Synchronise files", Assert.Single(published[0]).Description);
            Assert.Empty(published[1]);
        }
    }
}
