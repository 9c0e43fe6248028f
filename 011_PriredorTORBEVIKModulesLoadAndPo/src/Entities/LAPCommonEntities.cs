/*
 * Source and status enumerations; only LAPSourceType uses 0, so a default-initialized status value
 * matches no named member.
 */
namespace Priredor.TORBEVIK.Modules.LoadAndPower.Entities
{
    public enum LAPSourceType
    {
        Turbine = 0,
        SCADA = 1
    }

    public enum MonitoringStatusType
    {
        NotConfigured = 1,
        NotRunning = 2,
        Running = 3
    }

    public enum NotificationStatusType
    {
        NotConfigured = 1,
        Configured = 2
    }
}
