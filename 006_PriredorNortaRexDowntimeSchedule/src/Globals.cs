using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client
{
    /// <summary>
    /// Values of the current session, filled from the session file at start.
    /// </summary>
    public static class Globals
    {
        public static string ConnectionString { get; set; }

        public static int TORBEVIKUserId { get; set; }

        public static string ProjectDir { get; set; }

        public static string SysDir { get; set; }

        /// <summary>
        /// Language folder name under Files\SYS\, e.g. UK.
        /// </summary>
        public static string Language { get; set; } = "UK";

        public static Settings Settings { get; set; }
    }
}
