/*
 * The same class serves both order pages through two constructors. On the first page,
 * GetOrderItems loads the holder types and then the user's toll tags. NextPage checks both choices
 * and pushes the second page with the contact details, the chosen item ID and the tag's serial
 * number. On the second page, GetAddressDetailsCommand can reload the address from the account
 * through the base class. ProcessOrder then sends one item to that address and passes the result
 * to ShowStatus. orderItemID and additionalInfo are set only by the second constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using CalraRa.Pages;
using CalraRa.RequestModels;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Orders a tag holder for one of the user's toll tags: page 1 picks the holder type and the
    /// tag, page 2 takes the delivery address and pays from the wallet.
    /// </summary>
    public class OrderTagHolderViewModel : OrderAddressViewModel
    {
        /// <summary>
        /// The first-page constructor leaves these at 0 and null. They are read only by
        /// ProcessOrder, on the second page.
        /// </summary>
        readonly int orderItemID;
        readonly string additionalInfo;

        List<OrderItem> orderItems = new List<OrderItem>();
        public List<OrderItem> OrderItems
        {
            get => orderItems;
            set => SetProperty(ref orderItems, value);
        }

        int selectedIndex = -1;
        /// <summary>
        /// Picking a holder type shows its description and price.
        /// </summary>
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                // Only an in-range index updates the texts. A reset to -1 still changes the index
                // but keeps the last description and price.
                if (SetProperty(ref selectedIndex, value) && value >= 0 && value < OrderItems.Count)
                {
                    Description = OrderItems[value].orderItemDescription;
                    Price = OrderItems[value].orderItemPrice;
                }
            }
        }

        List<TollTag> tagsList = new List<TollTag>();
        public List<TollTag> TagsList
        {
            get => tagsList;
            set => SetProperty(ref tagsList, value);
        }

        int selectedTollTagIndex = -1;
        public int SelectedTollTagIndex
        {
            get => selectedTollTagIndex;
            set => SetProperty(ref selectedTollTagIndex, value);
        }

        string description = "";
        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        decimal price;
        public decimal Price
        {
            get => price;
            set => SetProperty(ref price, value);
        }

        public ICommand GetOrderItemsCommand => new Command(async () => await GetOrderItems());
        public ICommand NextPageCommand => new Command(async () => await NextPage());
        public ICommand GetAddressDetailsCommand => new Command(async () => await GetAccountDetails());
        public ICommand ProcessOrderCommand => new Command(async () => await ProcessOrder());

        public OrderTagHolderViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Order Tag Holder";
        }

        public OrderTagHolderViewModel(INavigation navigation, ContactDetails contactDetails, int orderItemID, string additionalInfo) : base(navigation)
        {
            Title = "Order Tag Holder";
            ContactDetails = contactDetails;
            this.orderItemID = orderItemID;
            this.additionalInfo = additionalInfo;
        }

        async Task GetOrderItems()
        {
            try
            {
                IsBusy = true;

                var itemsResponse = await RestService.Shared.Tolling_GetOrderItems();
                if (!itemsResponse.status.success)
                {
                    UserDialogs.Instance.Alert(itemsResponse.status.response);
                    return;
                }
                // A failed items request ends the load before the tags are fetched.
                OrderItems = itemsResponse.items;

                var tagsResponse = await RestService.Shared.Tolling_GetUserTollTags();
                // If the tags fail, the holder types stay listed, and NextPage refuses until a tag
                // is chosen.
                if (tagsResponse.status.success)
                    TagsList = tagsResponse.tags;
                else
                    UserDialogs.Instance.Alert(tagsResponse.status.response);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        async Task NextPage()
        {
            if (SelectedIndex < 0)
            {
                ShowTimedPopupError("please choose a holder type");
                return;
            }
            if (SelectedTollTagIndex < 0)
            {
                ShowTimedPopupError("please choose a toll tag");
                return;
            }

            // The holder is ordered for the chosen tag, named by its serial number.
            await Navigation.PushAsync(new OrderTagHolderTwoPage(ContactDetails, OrderItems[SelectedIndex].orderItemID, TagsList[SelectedTollTagIndex].tagDetails.serialNumber));
        }

        async Task ProcessOrder()
        {
            try
            {
                IsBusy = true;

                // Exactly one holder is ordered per request.
                var item = new Item { orderItemID = orderItemID, quantity = 1 };
                // The tag serial number passed on from the first page is sent as the item's
                // additional information.
                item.additionalInformation.Add(additionalInfo);

                // Whatever ContactDetails holds at this moment is the delivery address, including
                // edits in the address form or a reload from the account.
                var request = new OrderItemRequest { deliveryAddress = ContactDetails };
                request.items.Add(item);

                await ShowStatus(await RestService.Shared.Tolling_OrderItemPayment(request));
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
