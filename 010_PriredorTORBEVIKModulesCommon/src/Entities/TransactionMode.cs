/*
 * None is 0, the default of an unset field, and Insert, Delete and Update follow as 1 to 3.
 */
namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    public enum TransactionMode
    {
        None = 0,
        Insert = 1,
        Delete = 2,
        Update = 3    
    }
}
