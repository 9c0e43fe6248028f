/*
 * Contract for registering, starting and removing named background jobs. The implementation
 * requires names to be unique.
 */
using System.ComponentModel;

namespace Priredor.TORBEVIK.Modules.Common.Business.Interfaces
{
    public interface IBackgroundTaskService
    {
        void RegisterTask(string taskName, string description, DoWorkEventHandler workCallback, RunWorkerCompletedEventHandler workCompletedCallback);
        void RunTask(string taskName, object argument);
        void UnRegisterTask(string taskName);
    }
}
