/*
 * Builds the city list for parking by merging two server lists into AreasCollection. OnPageLoad
 * first fetches parking cities and makes each one a row marked as a CalraRa zone. Only if that
 * call succeeds, it fetches every hub merchant. A merchant whose name matches an existing row's
 * city name is attached to that row; any other merchant becomes a new hub-only row. Name matching
 * ignores case and surrounding spaces. The refresh command runs the same load between IsRefreshing
 * updates.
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
using CalraRa.Shared.HubModels;
using CalraRa.Shared.HubModels.Response;
using Acr.UserDialogs;
using CalraRa.Shared.Models.Parking;

namespace CalraRa.ViewModels
{
    public class CityListViewModel : ViewModelBase
    {
        #region PROPERTIES
        /// <summary>
        /// OnPageLoad replaces its whole contents, and only when the merged list has rows; an empty
        /// result leaves the previous rows on screen.
        /// </summary>
        public ObservableRangeCollection<CustomCityTwo> AreasCollection { get; set; } = new ObservableRangeCollection<CustomCityTwo>();
        #endregion

        #region COMMANDS
        /// <summary>
        /// Each read of these properties builds a new Command object around the same method.
        /// </summary>
        public System.Windows.Input.ICommand GetParkingAreasRefreshCommand => new Command(async () => await OnPageLoadRefresh());
        public System.Windows.Input.ICommand OnPageLoadCommand => new Command(async () => await OnPageLoad());
        #endregion

        #region INITIALIZATION
        public CityListViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Select City";
        }
        #endregion

        #region HELPER METHODS
        /// <summary>
        /// IsRefreshing stays true through both network calls OnPageLoad makes.
        /// </summary>
        async Task OnPageLoadRefresh()
        {
            IsRefreshing = true;
            await OnPageLoad();
            IsRefreshing = false;
        }
        /// <summary>
        /// A failed status is shown as an alert but the response is still returned, so OnPageLoad
        /// can check the same status. If the call throws, CrashError runs and the empty response
        /// built at the start is returned instead.
        /// </summary>
        async Task<ParkingCitiesResponse> GetParkingCitiesForCountry()
        {
            ParkingCitiesResponse response = new ParkingCitiesResponse();
            try
            {
                response = await RestService.Shared.Parking_GetParkingCitiesForCountry("3");
                if (!response.status.success)
                {
                    UserDialogs.Instance.Alert(response.status.response);
                }
                return response;
            }
            catch (Exception ex)
            {
                CrashError(ex);
                return response;
            }
        }
        /// <summary>
        /// Unlike the city call, a failed status shows no alert here; OnPageLoad just skips the
        /// merchants.
        /// </summary>
        async Task<HubMerchantListResponse> GetMerchantsListAll()
        {
            HubMerchantListResponse response = new HubMerchantListResponse();
            try
            {
                response = await RestService.Shared.Merchant_List_All();
                return response;
            }
            catch (Exception ex)
            {
                CrashError(ex);
                return response;
            }
        }
        /// <summary>
        /// Hub rows depend on the city list: a failed city call skips the merchant request, leaving
        /// masterList empty and the collection unchanged.
        /// </summary>
        async Task OnPageLoad()
        {
            IsBusy = true;
            List<CustomCityTwo> masterList = new List<CustomCityTwo>();
            CustomCityTwo cityEntry = new CustomCityTwo();

            ParkingCitiesResponse cityResponse = await GetParkingCitiesForCountry();
            if (cityResponse.status.success)
            {
                foreach (City item in cityResponse.cities)
                {
                    // Writing through cityEntry.city relies on a new CustomCityTwo already holding
                    // non-null city and hubCity objects.
                    cityEntry = new CustomCityTwo();
                    cityEntry.isHubZone = false;
                    cityEntry.isCalraRaZone = true;
                    cityEntry.city.city = item.city;
                    cityEntry.city.cityID = item.cityID;
                    masterList.Add(cityEntry);
                }
                HubMerchantListResponse hubMerchantListResponse = await GetMerchantsListAll();
                if(hubMerchantListResponse.status.success)
                {
                    bool cityMatched = false;
                    foreach (HubMerchant item in hubMerchantListResponse.merchants)
                    {
                        cityEntry = new CustomCityTwo();
                        cityEntry.isHubZone = true;
                        cityEntry.isCalraRaZone = false;
                        cityEntry.hubCity.city = item.merchantName;
                        cityEntry.hubCity.cityID = item.merchantID;
                        // Reset for each merchant, because the flag records a match for the
                        // current merchant only.
                        cityMatched = false;
                        // The first pass only detects a match. For example, a city " Leeds" and a
                        // merchant "leeds " compare equal after lowering and trimming.
                        foreach(CustomCityTwo cityTwo in masterList)
                        {
                            if(cityTwo.city.city.ToLowerInvariant().Trim() == cityEntry.hubCity.city.ToLowerInvariant().Trim())
                            {
                                cityMatched = true;
                                break;
                            }
                        }
                        if(!cityMatched)
                        {
                            // The merchant name is copied into city.city so later merchants can
                            // match this hub-only row. A second merchant with the same name then
                            // takes over this row's hubCity instead of adding another row.
                            cityEntry.city.city = cityEntry.hubCity.city;
                            masterList.Add(cityEntry);
                        }
                        else
                        {
                            // The matched city entry keeps isCalraRaZone true and gains the
                            // merchant's hubCity, so one row can carry both.
                            List<CustomCityTwo> tempList = new List<CustomCityTwo>();

                            // The list is rebuilt in the same order with the same row objects.
                            // Every row whose name matches, not just the first, receives this
                            // merchant.
                            foreach (CustomCityTwo cityTwo in masterList)
                            {
                                if (cityTwo.city.city.ToLowerInvariant().Trim() == cityEntry.hubCity.city.ToLowerInvariant().Trim())
                                {
                                    // The row gets the merchant's hubCity object itself, not a
                                    // copy of its values.
                                    cityTwo.hubCity = cityEntry.hubCity;
                                    cityTwo.isHubZone = cityEntry.isHubZone;
                                    tempList.Add(cityTwo);
                                }
                                else
                                {
                                    tempList.Add(cityTwo);
                                }
                            }
                            masterList = tempList;
                        }

                    }
                }
            }

            if (masterList.Count > 0)
            {
                // ToList hands ReplaceRange a separate list, so masterList and the collection
                // never share a list instance.
                AreasCollection.ReplaceRange(masterList.ToList<CustomCityTwo>());
            }

            IsBusy = false;
        }
        #endregion
    }
}
