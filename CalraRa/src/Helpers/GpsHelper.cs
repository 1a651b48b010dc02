/*
 * Obtains the device position through Xamarin.Essentials Geolocation, preferring the cached
 * last-known fix and falling back to a fresh medium-accuracy reading.
 * GetLastKnownOrCurrentLocation calls GetCurrentLocation when there is no cached fix or when the
 * cached one is stale. Both methods report failures through timed popup errors from the view-model
 * base and return null rather than throwing.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;


namespace CalraRa.Helpers
{
    public class GpsHelper : ViewModels.ViewModelBase
    {
        #region Constructor

        /// <summary>
        /// The base receives null; the only base member this class uses is ShowTimedPopupError.
        /// </summary>
        public GpsHelper() : base(null)
        {
        }

        #endregion

        #region Methods

        public async Task<Location> GetLastKnownOrCurrentLocation()
        {
            Location location = null;

            try
            {
                location = await Geolocation.GetLastKnownLocationAsync();

                if (location == null)
                {
                    location = await GetCurrentLocation();
                }
                else
                {
                    // Check the age of the last known location; if over 15 seconds, get a fresh reading
                    if ((DateTime.UtcNow - location.Timestamp.UtcDateTime).TotalSeconds >= 15)
                    {
                        // A fix exactly 15 seconds old already counts as stale. For example, a
                        // 20-second-old fix triggers a fresh reading, and if that reading fails,
                        // the stale fix is replaced by null.
                        location = await GetCurrentLocation();
                    }
                }
            }
            catch (FeatureNotEnabledException)
            {
                // location is still null here, because GetCurrentLocation catches its own
                // exceptions and only the last-known lookup can throw into this method.
                ShowTimedPopupError("Enable GPS to zoom to your location");
                
            }
            catch (Exception)
            {
                ShowTimedPopupError("Could not find GPS location");
            }

            return location;
        }

        /// <summary>
        /// Any exception returns null after a popup.
        /// </summary>
        public async Task<Location> GetCurrentLocation()
        {
            Location location = null;

            try
            {
                // Waits at most 10 seconds for a medium-accuracy fix.
                location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));

                if (location == null)
                {
                    ShowTimedPopupError("Could not find GPS location");
                }
            }
            catch (FeatureNotEnabledException)
            {
                ShowTimedPopupError("Enable GPS to zoom to your location");
            }
            catch (Exception)
            {
                ShowTimedPopupError("Could not find GPS location");
            }

            return location;
        }

        #endregion
    }
}
