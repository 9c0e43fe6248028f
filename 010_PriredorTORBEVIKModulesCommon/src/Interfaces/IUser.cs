/*
 * Read-only user record. Unlike the other entities, it declares its own Id instead of extending
 * IId.
 */
namespace Priredor.TORBEVIK.Modules.Common.Interfaces
{
    public interface IUser
    {
        int Id { get; }
        string Initials { get; }
        string FirstName { get; }
        string SurName { get; }
        string EmailAddress { get; }
        string Organisation { get; }
    }
}
