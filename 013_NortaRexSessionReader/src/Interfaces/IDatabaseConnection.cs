/*
 * Read-only view of a decoded database connection string and the parts extracted from it.
 */
namespace NortaRex.SessionReader.Interfaces
{
    public interface IDatabaseConnection
    {
        string ConnectionString { get; }
        string Address { get; }
        string Name { get; }
        string User { get; }
        string Password { get; }
    }
}
