/*
 * Moves and scales a bound header view as the content scrolls: every Scrolled event calls
 * Parallax, which reads ScrollY and sets the header's TranslationY and Scale.
 */
using Xamarin.Forms;

namespace CalraRa.Controls
{
    internal class ParallaxScrollView : AlwaysScrollView
    {
        /// <summary>
        /// Header height, captured on the first call that sees a positive value and kept afterwards
        /// as the base for iOS scaling.
        /// </summary>
        double height;

        public ParallaxScrollView()
        {
            Scrolled += (sender, e) =>
            {
                Parallax();
            };
        }

        public static readonly BindableProperty ParallaxViewProperty = BindableProperty.Create(
            "ParallaxView",
            typeof(View),
            typeof(ParallaxScrollView));

        public View ParallaxView
        {
            get { return (View)GetValue(ParallaxViewProperty); }
            set { SetValue(ParallaxViewProperty, value); }
        }

        public void Parallax()
        {
            if (ParallaxView == null || Device.RuntimePlatform == Device.UWP)
                return;
            // Until layout gives the header a height this stays zero or less, so it is read again
            // on every call.
            if (height <= 0)
                height = ParallaxView.Height;

            // Scrolling down by 100 gives (int)(-100 / 2.5) = -40, so the header moves up 40
            // units, half as fast as the content; ScrollY of 0 or 1 truncates to 0 and takes the
            // else branch.
            int parallexSpeed = (int)((-(float)ScrollY) / 2.5f);

            if (parallexSpeed < 0)
            {
                ParallaxView.Scale = 1;
                ParallaxView.TranslationY = parallexSpeed;
            }
            else
            {
                // On iOS, overscrolling above the top makes ScrollY negative: with height 200 and
                // ScrollY -50 the scale becomes 250 / 200 = 1.25 and TranslationY 25.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    double newH = height + (ScrollY * (-1));
                    ParallaxView.Scale = newH / height;
                    ParallaxView.TranslationY = (-1) * (ScrollY / 2);
                }
                else
                {
                    ParallaxView.Scale = 1;
                    ParallaxView.TranslationY = 0;
                }
            }
        }
    }
}
