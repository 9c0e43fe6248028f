using System;

namespace Priredor.TORBEVIK.Infrastructure.Interfaces
{
    /// <summary>
    /// Raised by an IVOBModalDialog when it closes; the host window takes DialogResult as its own.
    /// </summary>
    public class TORBEVIKModalDialogEventArgs : EventArgs
    {
        public TORBEVIKModalDialogEventArgs(bool? dialogResult)
        {
            this.DialogResult = dialogResult;
        }

        public bool? DialogResult { get; private set; }
    }
}
