using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CalraRa.Models.Tolling.TollingRequest;
using CalraRa.Shared.Models.VehicleManagement.Response;

namespace CalraRa.Helpers
{
    /// <summary>
    /// Asks the user once to confirm the details held for a registration before it is used.
    /// </summary>
    public class VehicleDetailsHelper : ViewModels.ViewModelBase
    {
        public VehicleDetailsHelper() : base(null)
        {
        }

        /// <summary>
        /// Returns a failed response, never throws, so callers can go ahead without the check.
        /// </summary>
        public async Task<VehicleDetailsIsConfirmedResponse> VehicleDetails_IsConfirmed(string vrn)
        {
            var result = new VehicleDetailsIsConfirmedResponse();
            try
            {
                result = await RestService.Shared.Tolling_VehicleDetails_IsConfirmed(new VehicleDetailsConfirmRequest { vrn = vrn.Trim().ToUpper() });
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            return result;
        }

        /// <summary>
        /// Shows the details found for the registration (only the registration when none are
        /// found) and confirms them on the server when the user agrees. False means stop.
        /// </summary>
        public async Task<bool> DidConfirmVehicleDetails(string vrn)
        {
            try
            {
                vrn = vrn.Trim().ToUpper();
                var message = $"Registration: {vrn}";

                var description = await RestService.Shared.Tolling_VehicleDetails_VehicleInformation(vrn);
                if (description.status.success)
                {
                    message += $"\nMake: {description.make}\nModel: {description.model}\nColour: {description.colour}";
                }

                if (!await UserDialogs.Instance.ConfirmAsync(message + "\n\nAre these vehicle details correct?", "Confirm Vehicle Details", "Confirm", "Cancel"))
                    return false;

                var response = await RestService.Shared.Tolling_VehicleDetails_Confirm(new VehicleDetailsConfirmRequest { vrn = vrn });
                if (!response.success)
                {
                    UserDialogs.Instance.Alert(response.response);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                CrashError(ex);
                return false;
            }
        }
    }
}
