/*
 * Read-only view of a decoded FTP connection string and the address, port, credentials and
 * directory parsed from it.
 */
namespace NortaRex.SessionReader.Interfaces
{
    public interface IFtpConnection
    {
        string ConnectionString { get; }
        int Port { get; }
        string UserId { get; }
        string Password { get; }
        string Address { get; }
        string FtpVirtualDir { get; }
    }
}
