/*
 * Read-only view of one park unit's identifier, titles, serial number, type details and event
 * list, as read from the session file's Park element.
 */
namespace NortaRex.SessionReader.Interfaces
{
    public interface IParkUnit
    {
        int SParkUnitId { get; }
        string ParkUnitTitle { get; }
        int CommunicationLabel { get; }
        string ParkUnitSerialNumber { get; }
        int UnitTypeId { get; }
        string UnitTypeTitle { get; }
        string DeviceTitle { get; }
        int UnitTypeCapacity { get; }
        int EventListId { get; }
        string EventListFileName { get; }
    }
}
