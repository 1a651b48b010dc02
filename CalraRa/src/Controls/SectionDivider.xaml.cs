/*
 * Code-behind for a content view compiled from XAML, whose constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SectionDivider : ContentView
    {
        public SectionDivider()
        {
            InitializeComponent();
        }
    }
}
