/*
 * Pairs a park unit with two sector settings for it, one from the turbine and one from SCADA, kept
 * as given and read-only after construction.
 */
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Entities
{
    public class LAPInconsistency
    {
        public LAPInconsistency(IParkUnit parkUnit, LAPSector turbineSector, LAPSector scadaSector)
        {
            ParkUnit = parkUnit;
            TurbineSector = turbineSector;
            SCADASector = scadaSector;
        }
        public IParkUnit ParkUnit { get; private set; }
        public LAPSector TurbineSector { get; private set; }
        public LAPSector SCADASector { get; private set; }


    }
}
