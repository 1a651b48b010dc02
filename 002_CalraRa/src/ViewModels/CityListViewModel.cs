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
    /// <summary>
    /// Merges the parking cities with the hub merchants into one list, joining entries whose names
    /// match.
    /// </summary>
    public class CityListViewModel : ViewModelBase
    {
        #region PROPERTIES
        public ObservableRangeCollection<CustomCityTwo> AreasCollection { get; set; } = new ObservableRangeCollection<CustomCityTwo>();
        #endregion

        #region COMMANDS
        /// <summary>
        /// Refresh sets IsRefreshing around the load, while OnPageLoad itself only sets IsBusy.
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
        async Task OnPageLoadRefresh()
        {
            IsRefreshing = true;
            await OnPageLoad();
            IsRefreshing = false;
        }
        async Task<ParkingCitiesResponse> GetParkingCitiesForCountry()
        {
            ParkingCitiesResponse response = new ParkingCitiesResponse();
            try
            {
                // The country is passed as the fixed value "3".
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
        async Task OnPageLoad()
        {
            IsBusy = true;
            List<CustomCityTwo> masterList = new List<CustomCityTwo>();
            CustomCityTwo customObject = new CustomCityTwo();

            ParkingCitiesResponse cityResponse = await GetParkingCitiesForCountry();
            // Merchants are only fetched when the city request succeeds, so a failed city call
            // yields no entries from either source.
            if (cityResponse.status.success)
            {
                foreach (City item in cityResponse.cities)
                {
                    customObject = new CustomCityTwo();
                    customObject.isHubZone = false;
                    customObject.isCalraRaZone = true;
                    customObject.city.city = item.city;
                    customObject.city.cityID = item.cityID;
                    masterList.Add(customObject);
                }
                HubMerchantListResponse hubMerchantListResponse = await GetMerchantsListAll();
                if(hubMerchantListResponse.status.success)
                {
                    // Set true when a merchant name matches a city already in the list.
                    bool temp = false;
                    foreach (HubMerchant item in hubMerchantListResponse.merchants)
                    {
                        customObject = new CustomCityTwo();
                        customObject.isHubZone = true;
                        customObject.isCalraRaZone = false;
                        customObject.hubCity.city = item.merchantName;
                        customObject.hubCity.cityID = item.merchantID;
                        temp = false;
                        foreach(CustomCityTwo cityTwo in masterList)
                        {
                            // Names match ignoring case and surrounding spaces, for example "
                            // Dublin" and "dublin".
                            if(cityTwo.city.city.ToLowerInvariant().Trim() == customObject.hubCity.city.ToLowerInvariant().Trim())
                            {
                                temp = true;
                                break;
                            }
                        }
                        if(!temp)
                        {
                            // A merchant with no matching city becomes its own entry with its name
                            // copied into city.city, so later merchants are compared against it
                            // too.
                            customObject.city.city = customObject.hubCity.city;
                            masterList.Add(customObject);
                        }
                        else
                        {
                            // The matched city entry keeps isCalraRaZone true and gains the
                            // merchant's hubCity, so one row can carry both.
                            List<CustomCityTwo> tempList = new List<CustomCityTwo>();

                            foreach (CustomCityTwo cityTwo in masterList)
                            {
                                if (cityTwo.city.city.ToLowerInvariant().Trim() == customObject.hubCity.city.ToLowerInvariant().Trim())
                                {
                                    cityTwo.hubCity = customObject.hubCity;
                                    cityTwo.isHubZone = customObject.isHubZone;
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

            // An empty result leaves the previous list on screen rather than clearing it.
            if (masterList.Count > 0)
            {
                AreasCollection.ReplaceRange(masterList.ToList<CustomCityTwo>());
            }

            IsBusy = false;
        }
        #endregion
    }
}
