/*
 * A view exposes its read-only name string through this interface.
 */
using System;

namespace Priredor.TORBEVIK.Modules.Common.Interfaces
{
    public interface IVOBView
    {
        String ViewName { get; }
    }
}
