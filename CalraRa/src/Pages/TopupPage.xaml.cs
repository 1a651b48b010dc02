/*
 * Payment-option page for topping up: the constructor creates a TopupViewModel from the page's
 * Navigation and binds it, the first appearance loads the options, and each tapped option is
 * routed to a view-model action.
 */
using System;
using System.Linq;
using CalraRa.Services;
using CalraRa.Shared.Models.Auth;
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalraRa.Shared.Managers;
using CalraRa.Shared.Models.Payment;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class TopupPage : ContentPage
    {
        TopupViewModel vm = null;

        public TopupPage()
        {
            InitializeComponent();
            vm = new TopupViewModel(Navigation);
            this.BindingContext = vm;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Loads only while the options collection is empty, so returning to the page keeps the
            // loaded list; an empty load is retried on the next appearance.
            if (vm.CustomPaymentOptionsCollection.Count <= 0)
            {
                await vm.OnPageLoad();
            }
        }

        private void cvPaymentOptions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedItem = e.CurrentSelection.FirstOrDefault() as CustomPaymentOption;
            if (selectedItem == null) return;
            ((CollectionView)sender).SelectedItem = null;
            switch (selectedItem.type)
            {
                // Apple Pay and Google Pay share one view-model call.
                case CustomPaymentOptionType.ApplePay:
                    vm.ProcessGooglePayApplePay();
                    break;
                case CustomPaymentOptionType.GooglePay:
                    vm.ProcessGooglePayApplePay();
                    break;
                case CustomPaymentOptionType.NewCard:
                    vm.NewCardCommand.Execute(false);
                    break;
                // A stored-credit tap is deselected but starts no action.
                case CustomPaymentOptionType.StoredCredit:
                    break;
                case CustomPaymentOptionType.StoredCard:
                    vm.StoredCardCommand.Execute(false);
                    break;
            }
        }

    }
}
