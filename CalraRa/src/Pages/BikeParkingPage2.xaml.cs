/*
 * Builds a view model from the constructor arguments and the page's Navigation, then sets it as
 * the binding context for the XAML's bindings.
 */
using CalraRa.Models;
using CalraRa.Models.Reservation;
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BikeParkingPage2 : ContentPage
	{
		BikeParkingViewModel2 vm;

		public BikeParkingPage2 (ProductSelectionResponse prod, string productName, AreaDetails details, string currencySymbol)
		{
			// Loads the compiled XAML elements before the binding context is assigned.
			InitializeComponent ();
			this.vm = new BikeParkingViewModel2(Navigation, prod, productName, details, currencySymbol);
			this.BindingContext = vm;
		}
	}
}
