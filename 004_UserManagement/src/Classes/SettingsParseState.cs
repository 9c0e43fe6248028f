/*
 * Three outcomes of parsing settings: success, file not found, invalid format.
 */
namespace UserManagement.Classes
{
    public enum SettingsParseState
    {
        Success,
        FileNotFound,
        InvalidFileFormat
    }
}
