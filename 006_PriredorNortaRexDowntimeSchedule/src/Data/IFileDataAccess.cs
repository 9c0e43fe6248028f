/*
 * Loads and saves preferences, taking a Settings when saving. Each call reports success as a bool.
 */
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Data
{
    public interface IFileDataAccess
    {
        bool GetPreferences();
        bool SubmitPreferences(Settings settings);
    }
}
