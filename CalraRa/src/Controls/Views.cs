using Xamarin.Forms;

namespace CalraRa.Controls
{
    /// <summary>
    /// Shown over a page while it is busy.
    /// </summary>
    public class LoadingView : ContentView
    {
        public LoadingView()
        {
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    new ActivityIndicator { IsRunning = true },
                    new Label { Text = "Loading..." }
                }
            };
        }
    }

    public class CardView : Frame
    {
        public CardView()
        {
            Padding = 0;
            HasShadow = false;
        }
    }

    public class LabelSection : Label
    {
    }

    public class HeaderDivider : ContentView
    {
        public HeaderDivider()
        {
            var line = new BoxView { HeightRequest = 1 };
            line.SetDynamicResource(BoxView.BackgroundColorProperty, "Divider");
            Content = line;
        }
    }

    /// <summary>
    /// The ad banner's place; it hides itself when the user has turned ads off (Settings.ShowAds).
    /// </summary>
    public class AdControlView : ContentView
    {
        public AdControlView()
        {
            IsVisible = Settings.ShowAds;
        }
    }
}
