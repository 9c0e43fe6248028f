/*
 * Holds one decoded FTP connection string plus the address, port, user, password and virtual
 * directory that SessionReader parses out of it.
 */
using NortaRex.SessionReader.Interfaces;

namespace NortaRex.SessionReader.Entities
{
    class FtpConnection : IFtpConnection
    {
        public int Port { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }
        public string Address { get; set; }
        public string FtpVirtualDir { get; set; }
        public string ConnectionString { get; set; }
    }
}
