/*
 * Lets a view model ask its window to close.
 */
using System;

namespace Priredor.NortaRex.Client.Common.MVVM
{
    public interface IRequestClose
    {
        event EventHandler<RequestCloseEventArguments> RequestClose;
    }
}
