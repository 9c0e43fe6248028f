/*
 * Models the kinds of units found in a park, such as turbines, meteorological stations, grid
 * stations and substations. They all share an Id, title, serial number and unit type. Each
 * subclass fixes its Device value. The factory maps a DeviceType to the matching subclass, so code
 * that builds units from data only needs the device type and does not pick a class itself.
 */
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    public class ParkUnitFactory
    {
        public static ParkUnit CreateParkUnit(int id, string title, string serialNumber, string unitTypeTitle, DeviceType deviceType)
        {
            // Each DeviceType case builds the subclass whose Device property returns that same
            // value. For example, DeviceType.MET gives a MeteorologicalStation.
            switch (deviceType)
            {
                // The unitTypeTitle argument is stored in the UnitType property of the unit.
                case DeviceType.GRID:
                    return new GridStation(id, title, serialNumber, unitTypeTitle);
                case DeviceType.MET:
                    return new MeteorologicalStation(id, title, serialNumber, unitTypeTitle);
                case DeviceType.SUB:
                    return new SubStation(id, title, serialNumber, unitTypeTitle);
                case DeviceType.WTG:
                    return new Turbine(id, title, serialNumber, unitTypeTitle);
                // Any other DeviceType value gives null instead of an exception, so callers must
                // check the result before using it.
                default:
                    return null;
            }
        }
    }

    public abstract class ParkUnit : IParkUnit
    {
        public ParkUnit(int id, string title, string serialNumber, string unitType)
        {
            Id = id;
            Title = title;
            SerialNumber = serialNumber;
            UnitType = unitType;
        }

        public int Id { get; set; }

        public string Title { get; set; }

        public string SerialNumber { get; set; }

        public string UnitType { get; set; }

        /// <summary>
        /// The device kind is fixed per subclass and cannot be changed on an instance.
        /// </summary>
        public abstract DeviceType Device { get; }
    }

    public class Turbine : ParkUnit
    {
        public Turbine(int id, string title, string serialNumber, string unitType) 
            : base(id, title, serialNumber, unitType)
        {
        }

        public override DeviceType Device => DeviceType.WTG;
    }

    public class MeteorologicalStation : ParkUnit
    {
        public MeteorologicalStation(int id, string title, string serialNumber, string unitType) 
            : base(id, title, serialNumber, unitType)
        {
        }

        public override DeviceType Device => DeviceType.MET;
    }

    public class GridStation : ParkUnit
    {
        public GridStation(int id, string title, string serialNumber, string unitType)
            : base(id, title, serialNumber, unitType)
        {
        }

        public override DeviceType Device => DeviceType.GRID;
    }

    public class SubStation : ParkUnit
    {
        public SubStation(int id, string title, string serialNumber, string unitType)
            : base(id, title, serialNumber, unitType)
        {
        }

        public override DeviceType Device => DeviceType.SUB;
    }
}
