/*
 * Pairs a list of items that have Ids with the current selection, and records which Id was
 * selected at the start. The starting selection is looked up once in the constructor. IsDirty then
 * compares the current selection's Id with that starting Id.
 */
using System.Collections.Generic;

namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    public class SelectedList<T> where T : IId
    {
        private int? initialId;

        public SelectedList(int? initialId, List<T> list)
        {
            this.initialId = initialId;
            List = list;
            // With no starting Id, SelectedItem keeps its default value. If the Id is not in the
            // list, List.Find also returns default(T).
            if (initialId.HasValue)
            {
                SelectedItem = list.Find(item => item.Id == initialId.Value);
            }
        }

        public bool IsDirty
        {
            get
            {
                // Clearing the selection never counts as a change, even when a starting Id
                // existed.
                if (SelectedItem == null)
                {
                    return false;
                }
                else if (!initialId.HasValue)
                {
                    // Without a starting Id, any selection counts as a change.
                    return true;
                }

                // Only the Ids are compared: a starting Id of 5 with a selected Id of 7 gives
                // true, while a different object with Id 5 gives false.
                return SelectedItem.Id != initialId.Value;
            }
        }

        public List<T> List { get; private set; }

        public T SelectedItem { get; set; }
    }
}
