/*
 * Read-only unit with an id, title, serial number, unit type string and a DeviceType.
 */
using Priredor.TORBEVIK.Modules.Common.Entities;

namespace Priredor.TORBEVIK.Modules.Common.Interfaces
{
    public interface IParkUnit : IId
    {
        string Title { get; }
        string SerialNumber { get; }
        string UnitType { get; }
        DeviceType Device { get; }
    }

    /// <summary>
    /// Values are numbered explicitly from 0, so stored or transmitted numbers stay the same if the
    /// members are reordered.
    /// </summary>
    public enum DeviceType
    {
        WTG = 0,
        MET = 1,
        GRID = 2,
        SUB = 3
    } 
}
