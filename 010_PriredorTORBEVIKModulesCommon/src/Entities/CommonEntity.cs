/*
 * Holds a plain entity with an Id, Title and Description that are all set in the constructor and
 * can be changed afterwards.
 */
namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    public class CommonEntity : Interfaces.ICommonEntity
    {
        public CommonEntity(int id, string title, string description)
        {
            Id = id;
            Title = title;
            Description = description;
        }

        public int Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }
    }
}
