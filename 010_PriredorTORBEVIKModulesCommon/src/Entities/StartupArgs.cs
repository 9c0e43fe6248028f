namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    /// <summary>
    /// Holds process-wide connection settings as static properties that start as empty strings.
    /// They are shared across the whole application, so whatever writes them must do so before code
    /// such as the service agent locator reads DbVersion to build bindings.
    /// </summary>
    public static class StartupArgs
    {
        /// <summary>
        /// Gets or sets database version to connect to
        /// </summary>
        public static string DbVersion { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets park name to connect to DB
        /// </summary>
        public static string ParkName { get; set; } = string.Empty;
        /// <summary>
        /// Gets or sets UserInit to connect to DB
        /// </summary>
        public static string UserInit { get; set; } = string.Empty;
    }

}
