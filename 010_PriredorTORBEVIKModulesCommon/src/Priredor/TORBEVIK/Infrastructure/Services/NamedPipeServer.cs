using System;
using System.Collections.Generic;
using System.IO.Pipes;
using Priredor.TORBEVIK.Modules.Common.Events;

namespace Priredor.TORBEVIK.Infrastructure.Services
{
    /// <summary>
    /// Pipe server that keeps one instance listening on the pipe name: each connected instance serves its
    /// request and a new instance waits for the next client, until the server is disposed.
    /// </summary>
    class NamedPipeServer : IDisposable
    {
        #region Fields
        private readonly string pipeName;
        private readonly List<NamedPipeServerInstance> instances = new List<NamedPipeServerInstance>();
        private bool disposeFlag;
        #endregion

        #region Events
        public event EventHandler<PipeMsgEventArgs> newRequestEvent = (e, g) => { };
        #endregion

        #region Constructors
        public NamedPipeServer(string pipeName)
        {
            this.pipeName = pipeName;
            NewServerInstance();
        }
        #endregion

        #region Methods
        private void NewServerInstance()
        {
            lock (instances)
            {
                if (disposeFlag)
                {
                    return;
                }

                instances.RemoveAll(item => item.TaskCommunication != null && item.TaskCommunication.IsCompleted);
                instances.Add(new NamedPipeServerInstance(pipeName, NamedPipeServerStream.MaxAllowedServerInstances,
                    (s, e) => NewServerInstance(), (s, e) => newRequestEvent.Invoke(this, e)));
            }
        }

        public void Dispose()
        {
            lock (instances)
            {
                disposeFlag = true;
                instances.ForEach(item => item.Dispose());
                instances.Clear();
            }
        }
        #endregion
    }
}
