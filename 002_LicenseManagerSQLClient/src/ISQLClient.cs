/*
 * Contract for checking SQL connectivity and reading back error text.
 */
namespace LicenseManager.SQLClient
{
    public interface ISQLClient
    {
        int ValidateSQLConnection();
        string GetLastError();
    }
}
