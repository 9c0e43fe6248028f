/*
 * Copies every field of a status entity one to one into its presentation counterpart, which adds
 * display text for the two state enums.
 */
namespace Priredor.TORBEVIK.Modules.LoadAndPower.Entities
{
    public class LAPGenerelStatusFactory
    {
        public static PresentationLAPGenerelStatus Translate(LAPGenerelStatus status)
        {
            return new PresentationLAPGenerelStatus(status.TurbinesTotal, status.TurbinesConfigured, status.TurbinesNotConfigured, status.MonitoringStatus, status.NotificationStatus);
        }
    }
}
