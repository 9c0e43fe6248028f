/*
 * The intervals are numbered 1 to 4 and each carries a DisplayString attribute with its label.
 * Zero is not a named value.
 */
using Priredor.TORBEVIK.Modules.Common.Entities;

namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    public enum ScheduleInterval
    {
        [DisplayString("Daily")]
        Daily = 1,
        [DisplayString("Weekly")]
        Weekly = 2,
        [DisplayString("Monthly")]
        Monthly = 3,
        [DisplayString("Yearly")]
        Yearly = 4,        
    }
}
