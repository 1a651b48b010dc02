/*
 * Shows the user's toll tags and whether each is set up for car park access. OnPageLoad fetches
 * the user's toll tags and, only when there is at least one, the access-tag list. Each toll tag
 * becomes a CustomTollTagView with status text "Active", "Not Active" or "Not Added", decided by a
 * serial-number match. The title then shows the number of access tags. Two other commands open an
 * information page in the system browser and push the tag-ordering page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Threading.Tasks;
using MvvmHelpers;
using CalraRa.Models;
using CalraRa.Pages;
using CalraRa.RequestModels;
using CalraRa.ResponseModels;
using CalraRa.Shared.Helpers;
using CalraRa.Shared.Models.Tolling;
using CalraRa.Shared.Models.Tolling.TollingRequest;
using CalraRa.Shared.Models.Tolling.TollingResponse;

namespace CalraRa.ViewModels
{
    public class OffStreetParkingViewModel : ViewModelBase
    {
        /// <summary>
        /// Get-only; OnPageLoad clears it and appends the rebuilt rows, so it holds one load's
        /// results at a time.
        /// </summary>
        public ObservableRangeCollection<CustomTollTagView> TagsCollection { get; } = new ObservableRangeCollection<CustomTollTagView>();


        /// <summary>
        /// Leaves both the navigation and the title unset.
        /// </summary>
        public OffStreetParkingViewModel() : base(null) { }

        public OffStreetParkingViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Car Park Access";
        }
        public System.Windows.Input.ICommand GetTagsCommand => new Command(async () => await OnPageLoad());

        public System.Windows.Input.ICommand TagAccessInformationCommand => new Command(async () => await OffStreetParkingInformationPage());
        /// <summary>
        /// A new OrderTollTagPage is constructed on every execution.
        /// </summary>
        public System.Windows.Input.ICommand NavigateOrderTollTagPageCommand => new Command(async () => await Navigation.PushAsync(new OrderTollTagPage(true)));

        /// <summary>
        /// The app resource "Primary" must exist and hold a Color, because it is read by key and
        /// cast directly.
        /// </summary>
        async Task OffStreetParkingInformationPage()
        {
            var url = Settings.offStreetParkingInfoUri;

            var options = new Xamarin.Essentials.BrowserLaunchOptions
            {
                TitleMode = Xamarin.Essentials.BrowserTitleMode.Hide,
                LaunchMode = Xamarin.Essentials.BrowserLaunchMode.SystemPreferred,
                PreferredToolbarColor = ((Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["Primary"])
    };

            await Xamarin.Essentials.Browser.OpenAsync(url, options);
        }

        /// <summary>
        /// If the call throws, CrashError runs and the empty response created above is returned.
        /// </summary>
        public async Task<TollTagsResponse> GetTollTags()
        {
            TollTagsResponse response = new TollTagsResponse();
            try
            {
                response = await RestService.Shared.Tolling_GetUserTollTags();
                return response;
            }
            catch (Exception ex)
            {
                CrashError(ex);
                return response;
            }
        }

        /// <summary>
        /// Same pattern as GetTollTags: any exception is passed to CrashError and the empty
        /// response is returned.
        /// </summary>
        public async Task<AccessTagsListResponse> GetCarParkAccessTags()
        {
            AccessTagsListResponse response = new AccessTagsListResponse();
            try
            {

                response = await RestService.Shared.Tolling_AccessTagList();
                return response;
            }
            catch (Exception ex)
            {
                CrashError(ex);
                return response;
            }

        }

        /// <summary>
        /// A second call while a load is running returns at once, so overlapping commands cannot
        /// fill the list twice.
        /// </summary>
        public async Task OnPageLoad()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            IsRefreshing = true;
            // Cleared before the requests, so the list is empty for as long as they take.
            TagsCollection.Clear();
            List<CustomTollTagView> tagsList = new List<CustomTollTagView>();
            TollTagsResponse normalTollTagsResponse = new TollTagsResponse();
            AccessTagsListResponse accessTagsListResponse = new AccessTagsListResponse();

            normalTollTagsResponse = await GetTollTags();
            // With no toll tags the access list is never requested, and the title counts the list
            // of the default response created above.
            if (normalTollTagsResponse.tags.Count > 0)
            {
                accessTagsListResponse = await GetCarParkAccessTags();
                if (accessTagsListResponse.list.Count > 0)
                {
                    // Example: toll tags with serials A and B, and access tags containing only A
                    // (active). A shows "Active", B shows "Not Added", and the title becomes "Car
                    // Park Access(1)".
                    foreach (var item in normalTollTagsResponse.tags)
                    {
                        CustomTollTagView customView = new CustomTollTagView();
                        customView.tollTag = item;
                        // Matched by serial number; with duplicate serials only the first access
                        // tag counts, and a tag with no match is "Not Added".
                        AccessTag matchedAccessTag = accessTagsListResponse.list.Where(x => x.tag.tagDetails.serialNumber.Equals(item.tagDetails.serialNumber)).FirstOrDefault();
                        if (matchedAccessTag != null)
                        {
                            customView.isAccessTag = true;
                            // The raw flag is kept next to the status text.
                            customView.accessTagActive = matchedAccessTag.active;
                            if (matchedAccessTag.active)
                            {
                                customView.statusText = "Active";
                            }
                            else
                            {
                                customView.statusText = "Not Active";
                            }
                        }
                        else
                        {
                            customView.statusText = "Not Added";
                        }

                        tagsList.Add(customView);
                    }
                }
                else
                {
                    // No access tags at all, so every toll tag is marked "Not Added" without any
                    // matching.
                    foreach (var item in normalTollTagsResponse.tags)
                    {
                        CustomTollTagView customView = new CustomTollTagView();
                        customView.tollTag = item;
                        customView.statusText = "Not Added";
                        tagsList.Add(customView);
                    }
                }
            }
            TagsCollection.AddRange(tagsList);

            // The count is of access tags from the server, not of rows shown, so it can differ
            // from TagsCollection.Count.
            Title = $"Car Park Access({accessTagsListResponse.list.Count})";
            IsBusy = false;
            IsRefreshing = false;
        }
    }
}
