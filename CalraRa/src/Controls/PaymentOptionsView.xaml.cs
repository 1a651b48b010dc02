/*
 * Code-behind for a XAML-defined view that adds no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentOptionsView : ContentView
	{
		public PaymentOptionsView ()
		{
			// Loads the view's compiled XAML and builds its child elements.
			InitializeComponent ();
		}
	}
}
