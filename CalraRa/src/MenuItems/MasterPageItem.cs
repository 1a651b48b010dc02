/*
 * Menu entry data: a title, a group title, an order number, an icon, a visibility flag and the
 * Type of page it opens.
 */
using System;

namespace CalraRa.MenuItems
{
    public class MasterPageItem
    {
        public string Title { get; set; }
        public string GroupTitle { get; set; }
        public int OrderID { get; set; }
        public string Icon { get; set; }
        public Type TargetType { get; set; }
        public bool IsVisible { get; set; }
    }
}
