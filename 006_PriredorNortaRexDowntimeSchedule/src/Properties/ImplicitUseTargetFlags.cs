/*
 * Bit flags for implicit-use targets. WithMembers is Itself | Members, value 3.
 */
using System;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Properties
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }
}
