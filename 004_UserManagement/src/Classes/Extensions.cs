/*
 * Extension helpers that copy an array without one element and clear the row selection of a
 * DevExpress table view.
 */
using DevExpress.Xpf.Grid;
using Priredor.TORBEVIK.Modules.Common.Helpers;
using UserManagement.Classes;
using System.Linq;
using System;

namespace UserManagement.Classes
{
    public static class Extensions
    {
        public static T[] RemoveItem<T>(this T[] array, T item)
        {
            return RemoveItemAt(array, Array.IndexOf(array, item));
        }

        /// <summary>
        /// Builds a new array one shorter by copying the elements before and after index, so
        /// [a,b,c] at index 1 gives [a,c]; -1, which RemoveItem passes when the item is absent,
        /// returns the input unchanged.
        /// </summary>
        public static T[] RemoveItemAt<T>(this T[] array, int index)
        {
            if (index == -1)
                return array;
            T[] newArray = new T[array.Length - 1];
            Array.Copy(array, 0, newArray, 0, index);
            Array.Copy(array, index + 1, newArray, index, newArray.Length - index);
            return newArray;
        }

        public static void UnselectAll(this TableView tableView)
        {
            // ToList snapshots the handles before any row is unselected.
            tableView.GetSelectedRowHandles().ToList().ForEach(rh => tableView.UnselectRow(rh));
        }
    }
}
