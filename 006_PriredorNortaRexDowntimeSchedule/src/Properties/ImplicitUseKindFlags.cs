/*
 * Bit flags for kinds of implicit use. Default combines Access, Assign and fixed-signature
 * instantiation, giving 7.
 */
using System;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Properties
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8
    }
}
