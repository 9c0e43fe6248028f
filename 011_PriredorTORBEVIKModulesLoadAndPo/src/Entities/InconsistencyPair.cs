/*
 * Holds one turbine value and one SCADA value and decides whether they differ. Values are boxed
 * into object, so Inconsistent compares the boxed values with Equals: null with null counts as
 * consistent, and null with a value as inconsistent.
 */
namespace Priredor.TORBEVIK.Modules.LoadAndPower.Entities
{
    public class InconsistencyPair<T>
    {
        public InconsistencyPair(T turbineValue, T scadaValue)
        {
            this.TurbineValue = turbineValue;
            this.ScadaValue = scadaValue;
        }

        public object TurbineValue { get; private set; }

        public object ScadaValue { get; private set; }
 
        public bool Inconsistent 
        {
            get
            {
                if (this.TurbineValue == null && this.ScadaValue == null)
                    return false;

                if (this.TurbineValue == null || this.ScadaValue == null)
                    return true;

                return !this.TurbineValue.Equals(this.ScadaValue);
            }
        }

        /// <summary>
        /// For example, turbine 12.5 with SCADA null gives "12.5 (Not set)".
        /// </summary>
        public override string ToString()
        {
            string turbine = this.TurbineValue == null ? "Not set" : this.TurbineValue.ToString();
            string scada = this.ScadaValue == null ? "Not set" : this.ScadaValue.ToString();

            return string.Format("{0} ({1})", turbine, scada);
        }
    }
}
