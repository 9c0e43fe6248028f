/*
 * Settings of one sector as plain properties. PartialLoadMode, FullLoadWindThreshold and
 * SectorNumber have private setters, so only the full constructor can give them values; an
 * instance built with the empty constructor keeps them at zero.
 */
namespace Priredor.TORBEVIK.Modules.LoadAndPower.Entities
{
    public class LAPSector
    {
        public LAPSector()
        {   
        }

        /// <summary>
        /// The parameter list puts fullLoadHighWindMode before fullLoadLowWindMode, the reverse of
        /// the property order, so positional callers must follow this signature.
        /// </summary>
        public LAPSector(int sectorId, decimal startAngle, decimal endAngle, decimal hysteresis,  int partialLoadMode, int fullLoadHighWindMode, int fullLoadLowWindMode, decimal fullLoadWindThreshold, int sectorNumber)
        {
            this.SectorId = sectorId;
            this.StartAngle = startAngle;
            this.EndAngle = endAngle;
            this.Hysteresis = hysteresis;
            this.PartialLoadMode = partialLoadMode;
            this.FullLoadLowWindMode = fullLoadLowWindMode;
            this.FullLoadHighWindMode = fullLoadHighWindMode;
            this.FullLoadWindThreshold = fullLoadWindThreshold;
            this.SectorNumber = sectorNumber;
        }

        public int SectorId { get; set; }

        public decimal StartAngle { get; set; }

        public decimal EndAngle { get; set; }

        public decimal Hysteresis { get; set; }

        public int PartialLoadMode { get; private set; }

        public int FullLoadLowWindMode { get; set; }

        public int FullLoadHighWindMode { get; set; }

        public decimal FullLoadWindThreshold { get; private set; }

        public int SectorNumber { get; private set; }
    }
}
