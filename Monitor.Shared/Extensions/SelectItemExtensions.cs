/*
 * Copies ISelectItem values into concrete SelectItem instances and looks names up by id.
 */
using System.Collections.Generic;
using System.Linq;

using Monitor.Shared.General;

namespace Monitor.Shared.Extensions
{
    public static class SelectItemExtensions
    {
        /// <summary>
        /// Matches Id with ordinal equality and returns the first hit's Name, or an empty string
        /// when none matches.
        /// </summary>
        public static string GetName(this IEnumerable<ISelectItem> items, string id)
        {
            return items.FirstOrDefault(x => x.Id == id)?.Name ?? string.Empty;
        }

        public static SelectItem AsSelectItem(this ISelectItem item)
        {
            return new SelectItem { Id = item.Id, Name = item.Name };
        }

        /// <summary>
        /// Lazy: items are read, and new SelectItems built, only when the result is enumerated, and
        /// again on each enumeration.
        /// </summary>
        public static IEnumerable<SelectItem> AsSelectItems(this IEnumerable<ISelectItem> items)
        {
            return items.Select(x => AsSelectItem(x));
        }

        public static void AddAsSelectItems(this List<SelectItem> list, IEnumerable<ISelectItem> newItems)
        {
            list.AddRange(newItems.Select(x => AsSelectItem(x)));
        }
    }
}
