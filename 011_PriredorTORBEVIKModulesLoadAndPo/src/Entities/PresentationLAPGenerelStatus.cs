/*
 * Presentation copy of the general status that adds readable text for the monitoring and
 * notification states; all values are fixed at construction.
 */
namespace Priredor.TORBEVIK.Modules.LoadAndPower.Entities
{
    public class PresentationLAPGenerelStatus
    {
        public PresentationLAPGenerelStatus(int turbinesTotal, int turbinesConfigured, int turbinesNotConfigured, MonitoringStatusType monitoringStatus, NotificationStatusType notificationStatus)
        {
            MonitoringStatus = monitoringStatus;
            NotificationStatus = notificationStatus;
            TurbinesConfigured = turbinesConfigured;
            TurbinesNotConfigured = turbinesNotConfigured;
            TurbinesTotal = turbinesTotal;
        }

        /// <summary>
        /// Counts are copied as given by LAPGenerelStatusFactory.
        /// </summary>
        public int TurbinesTotal { get; private set; }
        public int TurbinesConfigured { get; private set; }
        public int TurbinesNotConfigured { get; private set; }
        public MonitoringStatusType MonitoringStatus { get; private set; }
        public NotificationStatusType NotificationStatus { get; private set; }
        public string MonitoringStatusText
        {
            get
            {
                // Maps the three known monitoring states to labels; any other value, such as an
                // undefined integer cast into the enum, falls through to an empty string.
                switch (this.MonitoringStatus)
                {
                    case MonitoringStatusType.NotConfigured:
                        return "Not configured";
                    case MonitoringStatusType.NotRunning:
                        return "Not running";
                    case MonitoringStatusType.Running:
                        return "Running";
                }
                return "";
            }
        }
        public string NotificationStatusText
        {
            get
            {
                // Only NotConfigured and Configured have labels; anything else gives an empty
                // string, for example a contract number that was cast to the enum without matching
                // a member.
                switch (this.NotificationStatus)
                {
                    case NotificationStatusType.NotConfigured:
                        return "Not configured";
                    case NotificationStatusType.Configured:
                        return "Configured";
                }
                return "";
            }
        }

    }
}
