/*
 * Holds a load and power status snapshot: turbine counts plus monitoring and notification states,
 * set once in the constructor and not changed afterwards.
 */
namespace Priredor.TORBEVIK.Modules.LoadAndPower.Entities
{
    /// <summary>
    /// Load and power general status
    /// </summary>
    public class LAPGenerelStatus
    {
        /// <summary>
        /// Counts are stored as given; nothing here checks that configured plus not configured
        /// equals total.
        /// </summary>
        public LAPGenerelStatus(int turbinesTotal, int turbinesConfigured, int turbinesNotConfigured, MonitoringStatusType monitoringStatus, NotificationStatusType notificationStatus)
        {
            MonitoringStatus = monitoringStatus;
            NotificationStatus = notificationStatus;
            TurbinesConfigured = turbinesConfigured;
            TurbinesNotConfigured = turbinesNotConfigured;
            TurbinesTotal = turbinesTotal;
        }

        public int TurbinesTotal { get; private set; }
        public int TurbinesConfigured { get; private set; }
        public int TurbinesNotConfigured { get; private set; }
        public MonitoringStatusType MonitoringStatus { get; private set; }
        public NotificationStatusType NotificationStatus { get; private set; }

    }
}
