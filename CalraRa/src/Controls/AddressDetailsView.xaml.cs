/*
 * Code-behind for a content view whose layout is compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddressDetailsView : ContentView
	{
		public AddressDetailsView()
		{
			// Builds the XAML-defined child elements, so it must run before they are used.
			InitializeComponent();
		}
	}
}
