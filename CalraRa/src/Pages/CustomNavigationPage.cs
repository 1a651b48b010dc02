/*
 * Navigation page whose bar takes the app's "Primary" resource color with white text, set from
 * both constructors.
 */
using Xamarin.Forms;

namespace CalraRa.Pages
{
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page page) : base(page)
        {
            SetColor();
        }

        public CustomNavigationPage()
        {
            SetColor();
        }

        void SetColor()
        {
            // Fails during construction if the application resources hold no "Primary" Color.
            BarBackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["Primary"];
            BarTextColor = Color.White;
        }
    }
}
