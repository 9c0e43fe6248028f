/*
 * One unit of a park, read from a child element of the Park node. The id is fixed when the object
 * is built, and SessionIterator.GetUnit fills every other attribute through the setters.
 */
using NortaRex.SessionReader.Interfaces;

namespace NortaRex.SessionReader.Entities
{
    class ParkUnit : IParkUnit
    {
        public ParkUnit(int sParkUnitId)
        {
            SParkUnitId = sParkUnitId;
        }

        public int SParkUnitId { get; private set; }
        public string ParkUnitTitle { get; set; }
        public int CommunicationLabel { get; set; }
        public string ParkUnitSerialNumber { get; set; }
        public int UnitTypeId { get; set; }
        public string UnitTypeTitle { get; set; }
        public string DeviceTitle { get; set; }
        public int UnitTypeCapacity { get; set; }
        public int EventListId { get; set; }
        public string EventListFileName { get; set; }
    }
}
