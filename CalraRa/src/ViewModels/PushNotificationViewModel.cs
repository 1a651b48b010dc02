using System;
using System.Threading.Tasks;
using CalraRa.RequestModels;
using Microsoft.AppCenter.Crashes;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Sends the stored push token for the signed-in user. It runs from the messaging service as
    /// well, so it shows no UI and needs no navigation.
    /// </summary>
    public class PushNotificationViewModel : ViewModelBase
    {
        public PushNotificationViewModel() : base(null) { }

        public async Task SendToken()
        {
            try
            {
                var request = new PushTokenRequest { token = Settings.PushToken };
                var response = await RestService.Shared.PushNotification_SendTokenToServer(request);

                // The flag stays set on failure, so the next login tries again.
                if (response.success)
                    Settings.PushTokenNeedsUpdating = false;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
