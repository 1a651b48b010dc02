/*
 * Checks a tag serial number, registration and vehicle class, then sends them with the note to the
 * server to add the tag to the account. The vehicle class list and SelectedIndex come from the
 * VehicleClassViewModel base. ActivateTag runs IsValid before it indexes that list, and passes the
 * server's response to ShowStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CalraRa.Models;
using CalraRa.RequestModels;
using Xamarin.Forms;

namespace CalraRa.ViewModels.Tolling
{
    /// <summary>
    /// Adds a toll tag the user already holds to the account, with its vehicle and a note.
    /// </summary>
    public class ActivateTollTagViewModel : VehicleClassViewModel
    {
        /// <summary>
        /// Plain properties with no change notification: the view can write them, but values set in
        /// code are not announced to it.
        /// </summary>
        public string SerialNumber { get; set; } = "";
        public string VehicleRegistration { get; set; } = "";
        public string TagNotes { get; set; } = "";

        public ICommand ActivateTagCommand => new Command(async () => await ActivateTag());

        public ActivateTollTagViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Activate Tag";
        }

        async Task ActivateTag()
        {
            if (!IsValid())
                return;

            try
            {
                IsBusy = true;

                // The serial is trimmed, the registration is trimmed and upper-cased, and a null
                // note is sent as an empty string.
                var request = new ActivateTollTagRequest
                {
                    tollTagDetails = new TollTagDetails(SerialNumber.Trim(), VehicleClasses[SelectedIndex].vehicleClassID, VehicleRegistration.Trim().ToUpper(), TagNotes ?? "")
                };
                await ShowStatus(await RestService.Shared.Tolling_ActivateTollTag(request));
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

        /// <summary>
        /// The serial must be 11 digits, as the page's label says.
        /// </summary>
        bool IsValid()
        {
            // IsNullOrEmpty is tested first so Trim does not run on null. " 12345678901 " passes
            // after trimming, while "1234567890A" or a 10-digit value fails.
            if (string.IsNullOrEmpty(SerialNumber) || SerialNumber.Trim().Length != 11 || !SerialNumber.Trim().All(char.IsDigit))
            {
                ShowTimedPopupError("serial number must be 11 digits");
                return false;
            }
            if (string.IsNullOrWhiteSpace(VehicleRegistration))
            {
                ShowTimedPopupError("vehicle registration is required");
                return false;
            }
            if (SelectedIndex < 0)
            {
                ShowTimedPopupError("vehicle class is required");
                return false;
            }
            return true;
        }
    }
}
