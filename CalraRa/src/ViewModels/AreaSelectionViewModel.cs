/*
 * Fetches the provider's areas, then fetches each area's details one at a time, and puts the
 * finished cards into AreasList in a single replace. IsBusy keeps a second load from starting
 * while one is running, and the finally block clears both busy flags however the load ends.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using MvvmHelpers;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Loads the provider's bookable areas, each with the place and picture from its details.
    /// </summary>
    public class AreaSelectionViewModel : ViewModelBase
    {
        public AreaSelectionViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Cyc-Lok Locations(List)";
        }

        public ObservableRangeCollection<AreaSelection> AreasList { get; } = new ObservableRangeCollection<AreaSelection>();

        public ICommand GetAreasCommand => new Command(async () => await GetAreas());

        async Task GetAreas()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                IsRefreshing = true;
                // The same provider as the map's.
                var response = await RestService.Shared.Reservation_GetAreasForProvider(156);
                // On a failed status the user sees the server's message, and the list keeps its
                // old items.
                if (!response.status.success)
                {
                    UserDialogs.Instance.Alert(response.status.response);
                    return;
                }
                var list = new System.Collections.Generic.List<AreaSelection>();
                // Details are fetched in sequence, one request per area, so five areas take six
                // calls in all; an exception from any call stops the load and leaves the list as
                // it was.
                foreach (var area in response.areas)
                {
                    var details = (await RestService.Shared.Reservation_GetAreaDetailsForArea(area.areaID)).details;
                    list.Add(new AreaSelection()
                    {
                        area = area,
                        locationName = area.areaName,
                        countryCityName = details.directions,
                        areaImageUri = details.mapURI
                    });
                }
                // Replaces rather than appends, so a reload doesn't duplicate cards.
                AreasList.ReplaceRange(list);
            }

            catch (Exception ex)
            { CrashError(ex); }

            finally
            {
                IsBusy = false;
                IsRefreshing = false;
            }
        }
    }
}
