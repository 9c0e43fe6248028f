/*
 * Serves one local client over a named pipe. The constructor attaches the given handlers, creates an
 * asynchronous message-mode pipe (byte mode under Mono) and starts waiting for a connection. OnConnected completes the connection,
 * raises newServerInstanceEvent and starts Communication on a task. Communication reads one line, passes
 * it to newRequestEvent and writes the Response set by its handler, or OK, back. Dispose sets a flag
 * before closing the stream, so a pending connection callback skips EndWaitForConnection.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using Priredor.TORBEVIK.Modules.Common.Events;

namespace Priredor.TORBEVIK.Infrastructure.Services
{
    /// <summary>
    /// Pipe server side implentation. Waits for client message recover it by a thread and return by the pipe the result
    /// </summary>
    class NamedPipeServerInstance : IDisposable
    {
        #region Fields
        private NamedPipeServerStream server;
        private bool disposeFlag;

        #endregion

        #region Properties
        /// <summary>
        /// Stays null until a client connects; after that it holds the task running Communication.
        /// </summary>
        public Task TaskCommunication { get; private set; }
        #endregion

        #region Events

        /// <summary>
        /// Both events start with an empty handler, so Invoke works even when nothing has
        /// subscribed.
        /// </summary>
        public event EventHandler newServerInstanceEvent = (e,g) => { };
        public event EventHandler<PipeMsgEventArgs> newRequestEvent = (e, g) => { };
        #endregion


        #region Constructors
        public NamedPipeServerInstance(string pipeName, int maxNumberOfServerInstances, EventHandler onNewServerInstance, EventHandler<PipeMsgEventArgs> onNewRequest)
        {
            // The handlers are attached before the wait starts: a client already waiting connects at once.
            newServerInstanceEvent += onNewServerInstance;
            newRequestEvent += onNewRequest;
            // maxNumberOfServerInstances caps how many server instances may share pipeName.
            // Mono's pipes (Unix domain sockets) have no message mode; the line protocol needs none.
            var transmissionMode = Environment.OSVersion.Platform == PlatformID.Win32NT ? PipeTransmissionMode.Message : PipeTransmissionMode.Byte;
            server = new NamedPipeServerStream(pipeName, PipeDirection.InOut, maxNumberOfServerInstances, transmissionMode, PipeOptions.Asynchronous);
            server.BeginWaitForConnection(new AsyncCallback(OnConnected), null);
        }

        #endregion

        #region Methods
      

        protected virtual void Dispose(bool disposing)
        {
            // Cleanup
            disposeFlag = true;
            server.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void OnConnected(IAsyncResult result)
        {
            if (!disposeFlag)
            {
                server.EndWaitForConnection(result);
                newServerInstanceEvent.Invoke(this, EventArgs.Empty);
                TaskCommunication = Task.Factory.StartNew(Communication);
            }

        }
        private void Communication()
        {
            // Disposing the reader also closes the pipe stream, so each instance serves only one
            // connection.
            using (var reader = new StreamReader(server))
            {
                var message = reader.ReadLine();
                if (message != null)
                {
                    var eventArg = new PipeMsgEventArgs(message);
                    newRequestEvent.Invoke(this, eventArg);

                    // By default de return value is "OK"-
                    var writer = new StreamWriter(server);
                    var returnValue = eventArg.Response ?? $"OK{Environment.NewLine}";

                    writer.WriteLine(returnValue);
                    // Flush is needed because the writer is never disposed. Otherwise the reply
                    // could stay buffered when the reader closes the stream.
                    writer.Flush();
                }
            }
        }
        #endregion


    }
}
