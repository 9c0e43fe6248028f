/*
 * Event data for RequestClose, carrying an optional untyped payload.
 */
using System;

namespace Priredor.NortaRex.Client.Common.MVVM
{
    public class RequestCloseEventArguments : EventArgs
    {
        public object Args { get; set; }
    }
}
