/*
 * A single process-wide static value, where the last assignment wins.
 */
namespace Priredor.TORBEVIK.Modules.Entities
{
    public static class StartupArgs
    {
        /// <summary>
        /// Reads made before any assignment get an empty string, not null.
        /// </summary>
        public static string DbVersion { get; set; } = string.Empty;
    }
}
