using System.Collections.Generic;
using System.Linq;
using CalraRa.MenuItems;
using MvvmHelpers;

namespace CalraRa.Extensions
{
    public static class MenuExtensions
    {
        /// <summary>
        /// Groups in the order first seen, entries within a group by OrderID.
        /// </summary>
        public static IEnumerable<Grouping<string, MasterPageItem>> GroupByGroupTitle(this IEnumerable<MasterPageItem> items)
        {
            return items.GroupBy(i => i.GroupTitle)
                        .Select(g => new Grouping<string, MasterPageItem>(g.Key, g.OrderBy(i => i.OrderID)));
        }
    }
}
