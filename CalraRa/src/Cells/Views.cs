/*
 * Xamarin.Forms cells and views built in code for the side menu and the announcement lists. Each
 * binds by property name to its BindingContext: the menu row to Icon and Title, the group header
 * to a group's Key, and the announcement cells to title and dateCreated. The unopened announcement
 * template differs only by a bold title, which it passes to the shared protected constructor.
 */
using Xamarin.Forms;

namespace CalraRa.Cells
{
    /// <summary>
    /// A group's header: its Key.
    /// </summary>
    public class GroupHeaderView : ContentView
    {
        public GroupHeaderView()
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, "Key");
            // The style comes as a dynamic resource, so it follows changes to the app's resource
            // dictionary at run time.
            label.SetDynamicResource(Label.StyleProperty, "EvolveListItemTextStyle");
            Content = label;
        }
    }

    /// <summary>
    /// A side-menu row: the entry's icon (a Font Awesome glyph) and title.
    /// </summary>
    public class MenuItemView : ContentView
    {
        public MenuItemView()
        {
            var icon = new Label { FontFamily = "FA-S", WidthRequest = 30 };
            icon.SetBinding(Label.TextProperty, "Icon");
            var title = new Label();
            title.SetBinding(Label.TextProperty, "Title");
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = 10, Children = { icon, title } };
        }
    }

    public class AnnouncementOpenedTemplate : ViewCell
    {
        public AnnouncementOpenedTemplate() : this(FontAttributes.None)
        {
        }

        /// <summary>
        /// Protected, so only subclasses choose the title's weight; the public constructor passes
        /// plain text.
        /// </summary>
        protected AnnouncementOpenedTemplate(FontAttributes titleAttributes)
        {
            var title = new Label { FontAttributes = titleAttributes };
            title.SetBinding(Label.TextProperty, "title");
            var date = new Label();
            // The format pattern gives day, month and four-digit year, then the time on a 24-hour
            // clock.
            date.SetBinding(Label.TextProperty, "dateCreated", stringFormat: "{0:dd/MM/yyyy HH:mm}");
            date.SetDynamicResource(Label.StyleProperty, "EvolveListItemDetailTextStyle");
            View = new StackLayout { Padding = 5, Children = { title, date } };
        }
    }

    /// <summary>
    /// An announcement not yet opened: its title in bold.
    /// </summary>
    public class AnnouncementUnOpenedTemplate : AnnouncementOpenedTemplate
    {
        public AnnouncementUnOpenedTemplate() : base(FontAttributes.Bold)
        {
        }
    }
}
