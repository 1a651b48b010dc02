/*
 * Shows HTML terms text in a web view on a modal page whose toolbar button closes it; the
 * parameterless constructor only loads the XAML, leaving the view and button unset.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TermsAndConditionsPage : ContentPage
	{
		public TermsAndConditionsPage()
		{
			InitializeComponent();
		}

        public TermsAndConditionsPage(string terms)
        {
			InitializeComponent();
        
            // Non-iOS platforms get a close icon image on the done button.
            PlatformSpecificLogic();

            Browser.Source = new HtmlWebViewSource
            {
                Html = terms,
            };
            // Popping the modal stack assumes the page was pushed modally.
            ToolbarDone.Command = new Command(async () => await Navigation.PopModalAsync());
        }

        void PlatformSpecificLogic()
        {
            if (Device.RuntimePlatform != Device.iOS)
                ToolbarDone.IconImageSource = "toolbar_close_white.png";
        }
    }
}
