using Xamarin.Forms.Xaml;

namespace CalraRa.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class MenuItemCell : Xamarin.Forms.ViewCell
    {
        public MenuItemCell()
        {
            // Each menu cell builds its own new MenuItemView as its entire content.
            View = new MenuItemView();
        }
    }
}
