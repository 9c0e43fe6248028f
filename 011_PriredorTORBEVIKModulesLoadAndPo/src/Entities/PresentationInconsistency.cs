/*
 * Wraps one sector inconsistency for display by pairing each turbine-side sector value with its
 * SCADA-side counterpart, so a view can show both and flag the ones that differ. The constructor
 * builds every pair once from the wrapped object. The park unit properties instead read through to
 * it on each access and fall back to fixed values when no park unit is attached.
 */
using Priredor.TORBEVIK.Modules.Common.Entities;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Entities
{
    public class PresentationInconsistency
    {
        /// <summary>
        /// Both TurbineSector and SCADASector must be set, because every pair reads a field from
        /// each. The turbine value always goes first in a pair and the SCADA value second.
        /// </summary>
        public PresentationInconsistency(LAPInconsistency inconsistency)
        {             
            this.Inconsistency = inconsistency;

            // The pairs are snapshots taken here: the values are copied, so later changes to
            // either sector do not show up, unlike the park unit properties below.
            this.StartAngle = new InconsistencyPair<decimal?>(inconsistency.TurbineSector.StartAngle, inconsistency.SCADASector.StartAngle);
            this.EndAngle = new InconsistencyPair<decimal?>(inconsistency.TurbineSector.EndAngle, inconsistency.SCADASector.EndAngle);
            this.SectorId = new InconsistencyPair<int?>(inconsistency.TurbineSector.SectorId, inconsistency.SCADASector.SectorId);
            this.SectorNumber = new InconsistencyPair<int?>(inconsistency.TurbineSector.SectorNumber, inconsistency.SCADASector.SectorNumber);
            this.Hysteresis = new InconsistencyPair<decimal?>(inconsistency.TurbineSector.Hysteresis, inconsistency.SCADASector.Hysteresis);
            this.PartialLoadMode = new InconsistencyPair<int?>(inconsistency.TurbineSector.PartialLoadMode, inconsistency.SCADASector.PartialLoadMode);
            this.FullLoadLowWindMode = new InconsistencyPair<int?>(inconsistency.TurbineSector.FullLoadLowWindMode, inconsistency.SCADASector.FullLoadLowWindMode);
            this.FullLoadHighWindMode = new InconsistencyPair<int?>(inconsistency.TurbineSector.FullLoadHighWindMode, inconsistency.SCADASector.FullLoadHighWindMode);
            this.FullLoadWindThreshold = new InconsistencyPair<decimal?>(inconsistency.TurbineSector.FullLoadWindThreshold, inconsistency.SCADASector.FullLoadWindThreshold);            
        }

        public LAPInconsistency Inconsistency { get; private set; }

        /// <summary>
        /// Yields -1 when no park unit is attached, which gives display and sorting a non-null int.
        /// </summary>
        public int ParkUnitId
        {
            get
            {
                if (this.Inconsistency.ParkUnit != null)
                    return this.Inconsistency.ParkUnit.Id;

                return TORBEVIKConsts.InvalidId;
            }
        }

        /// <summary>
        /// Title and serial number both fall back to "?" when no park unit is attached.
        /// </summary>
        public string ParkUnitTitle
        {
            get
            {
                if (this.Inconsistency.ParkUnit != null)
                    return this.Inconsistency.ParkUnit.Title;

                return "?";
            }
        }

        public string ParkUnitSerialNumber
        {
            get
            {
                if (this.Inconsistency.ParkUnit != null)
                    return this.Inconsistency.ParkUnit.SerialNumber;

                return "?";
            }
        }

        public InconsistencyPair<decimal?> StartAngle { get; private set; }

        public InconsistencyPair<decimal?> EndAngle { get; private set; }

        public InconsistencyPair<int?> SectorId { get; private set; }

        public InconsistencyPair<decimal?> Hysteresis { get; private set; }

        public InconsistencyPair<int?> PartialLoadMode { get; private set; }

        public InconsistencyPair<int?> FullLoadLowWindMode { get; private set; }

        public InconsistencyPair<int?> FullLoadHighWindMode { get; private set; }

        public InconsistencyPair<decimal?> FullLoadWindThreshold { get; private set; }

        public InconsistencyPair<int?> SectorNumber { get; private set; }
    }
}
