/*
 * Keeps named background jobs and runs them on BackgroundWorker threads. RegisterTask stores a
 * BackgroundTask that wraps the caller's work and completion handlers, RunTask starts it with an
 * argument, and UnRegisterTask drops it. Every change to the set publishes
 * BackgroundTaskChangedEvent with a new snapshot of names and descriptions. The event goes through
 * an aggregator resolved from the container. Each task owns one worker, and its handlers receive
 * the BackgroundTask as sender, not the worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Priredor.TORBEVIK.Modules.Common.Business.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Events;

namespace Priredor.TORBEVIK.Modules.Common.Business.Services
{
    public class BackgroundTaskService : IBackgroundTaskService
    {
        private IUnityContainer container;
        /// <summary>
        /// Uses the default string comparer, so names are case-sensitive: "Sync" and "sync" would
        /// be two separate tasks.
        /// </summary>
        private Dictionary<string, BackgroundTask> taskMap = new Dictionary<string, BackgroundTask>();

        public BackgroundTaskService(IUnityContainer container)
        {
            this.container = container; 
        }

        public void RegisterTask(string taskName, string description, DoWorkEventHandler workCallback, RunWorkerCompletedEventHandler workCompletedCallback)
        {
            // A duplicate name throws before anything changes, so no event is published. A null
            // name throws from ContainsKey.
            if (taskMap.ContainsKey(taskName))
            {
                throw new ArgumentException("Task named " + taskName + " allready registered");
            }

            taskMap[taskName] = new BackgroundTask(taskName, description, workCallback, workCompletedCallback);

            Publish();
        }

        public void UnRegisterTask(string taskName)
        {
            // Unknown names are ignored silently and publish nothing.
            if (taskMap.ContainsKey(taskName))
            {
                taskMap.Remove(taskName);
                Publish();
            }
        }

        public void RunTask(string taskName, object argument)
        {
            if (!taskMap.ContainsKey(taskName))
            {
                throw new ArgumentException("Task named " + taskName + " not registered");
            }

            // RunWorkerAsync throws InvalidOperationException if this task's worker is still busy,
            // so a task cannot overlap with itself.
            taskMap[taskName].Run(argument);
        }

        private void Publish()
        {
            // The aggregator is resolved on each publish, so the container must have
            // IEventAggregator registered by the first register or unregister call.
            container.Resolve<IEventAggregator>().GetEvent<BackgroundTaskChangedEvent>().Publish(ToList());
        }

        /// <summary>
        /// Builds new meta objects so subscribers never hold the live BackgroundTask instances. The
        /// order follows dictionary enumeration.
        /// </summary>
        private List<BackgroundTaskMeta> ToList()
        {
            List<BackgroundTaskMeta> result = new List<BackgroundTaskMeta>();
            
            foreach (BackgroundTask task in taskMap.Values)
            {
                result.Add(new BackgroundTaskMeta(task.Name, task.Description));
            }

            return result;
        }
    }

    public class BackgroundTask
    {
        private DoWorkEventHandler workCallback;
        private RunWorkerCompletedEventHandler workCompletedCallback;
        /// <summary>
        /// One worker per task, created once and reused across runs.
        /// </summary>
        private BackgroundWorker worker;

        public BackgroundTask(string name, string description, DoWorkEventHandler workCallback, RunWorkerCompletedEventHandler workCompletedCallback)
        {
            this.Name = name;
            this.Description = description;
            this.workCallback = workCallback;
            this.workCompletedCallback = workCompletedCallback;

            this.worker = new BackgroundWorker();
            // Both handlers forward to the caller's callbacks, passing this task as sender.
            this.worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);                   
        }

        public string Name { get; private set; }
        public string Description { get; private set; }

        public void Run(object argument)
        {
            worker.RunWorkerAsync(argument);
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises completion on the synchronization context that was current
            // when the run started, such as the WPF dispatcher.
            workCompletedCallback.Invoke(this, e);
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            workCallback.Invoke(this, e);
        }
    }
}
