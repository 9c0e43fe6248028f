/*
 * Holds one decoded database connection string together with the address, name, user and password
 * that SessionReader extracts from it.
 */
using NortaRex.SessionReader.Interfaces;

namespace NortaRex.SessionReader.Entities
{
    class DatabaseConnetion : IDatabaseConnection
    {
        public string Address { get; set; }
        public string Name { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string ConnectionString { get; set; }
    }
}
