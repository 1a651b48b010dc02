/*
 * Edits one toll tag passed in by the caller. The registration and reference sent to the server
 * are read from that tag's details object. Vehicle and registration changes, the EV declaration
 * and the three car park access actions each build a request from the tag and hand it to
 * SendAndShowStatus from the VehicleClassViewModel base. The access status text and the three
 * button flags are derived from the tag's isAccessTag and accessTagActive. GetAssignedEVTags loads
 * both whether the tag is already an approved EV and the EV classes to choose from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using CalraRa.RequestModels;
using CalraRa.ResponseModels;
using CalraRa.Shared.Models.Tolling;
using CalraRa.Shared.Models.Tolling.TollingRequest;
using Xamarin.Forms;

namespace CalraRa.ViewModels.Tolling
{
    /// <summary>
    /// One toll tag: edit its vehicle and note, declare it as an EV, and add, deactivate or
    /// reactivate its car park access.
    /// </summary>
    public class ManageTollTagsDetailViewModel : VehicleClassViewModel
    {
        /// <summary>
        /// The tag being managed; UpdateTag reads the registration from its details, so values
        /// changed there are what gets sent.
        /// </summary>
        public CustomTollTagView TollTag { get; }

        bool evApproved;
        public bool EVApproved
        {
            get => evApproved;
            set => SetProperty(ref evApproved, value);
        }

        List<EVClassification> evClasses = new List<EVClassification>();
        public List<EVClassification> EVClasses
        {
            get => evClasses;
            set => SetProperty(ref evClasses, value);
        }

        /// <summary>
        /// -1 means no EV class is chosen, and UpdateEV refuses to send until one is.
        /// </summary>
        int selectedEVClassIndex = -1;
        public int SelectedEVClassIndex
        {
            get => selectedEVClassIndex;
            set => SetProperty(ref selectedEVClassIndex, value);
        }

        // Car park access: not added, active or not active, from the tag passed in.
        public string TagAccessStatusTxt => !TollTag.isAccessTag ? "Status: Not Added" : TollTag.accessTagActive ? "Status: Active" : "Status: Not Active";
        /// <summary>
        /// Exactly one of the three flags is true for any tag: with no access tag Add is shown, an
        /// active one shows Deactivate, and an inactive one shows Activate.
        /// </summary>
        public bool ShowAddAccess => !TollTag.isAccessTag;
        public bool ShowDeactivate => TollTag.isAccessTag && TollTag.accessTagActive;
        public bool ShowActivate => TollTag.isAccessTag && !TollTag.accessTagActive;

        public ICommand UpdateTagCommand => new Command(async () => await UpdateTag());
        public ICommand UpdateEVCommand => new Command(async () => await UpdateEV());
        /// <summary>
        /// The three access commands differ only in the endpoint passed to ChangeTagAccess.
        /// </summary>
        public ICommand AddTagAccessCommand => new Command(async () => await ChangeTagAccess(RestService.Shared.Tolling_AddAccessTag));
        public ICommand DeactivateTagAccessCommand => new Command(async () => await ChangeTagAccess(RestService.Shared.Tolling_DeactivateAccessTag));
        public ICommand ActivateTagAccessCommand => new Command(async () => await ChangeTagAccess(RestService.Shared.Tolling_ReactivateAccessTag));

        public ManageTollTagsDetailViewModel(INavigation navigation, CustomTollTagView tollTag) : base(navigation)
        {
            TollTag = tollTag;
            Title = "Manage Tag";
        }

        /// <summary>
        /// The tag's own class is chosen.
        /// </summary>
        protected override void OnVehicleClassesLoaded() =>
            SelectedIndex = VehicleClasses.FindIndex(x => x.vehicleClassID == TollTag.tollTag.tagDetails.vehicleClassID);

        /// <summary>
        /// EVApproved is whether this tag is among the user's approved EV tags.
        /// </summary>
        public async Task GetAssignedEVTags()
        {
            try
            {
                // The tag counts as approved when any assigned EV tag has the same serial number;
                // a failed call leaves EVApproved as it was.
                var assigned = await RestService.Shared.Tolling_EV_GetAssignedVehicles();
                if (assigned.status.success)
                    EVApproved = assigned.tags.Any(x => x.tagDetails.serialNumber == TollTag.tollTag.tagDetails.serialNumber);

                // Runs even when the first call reported failure, but an exception in the first
                // call skips it.
                var classes = await RestService.Shared.Tolling_EV_Classes();
                if (classes.status.success)
                    EVClasses = classes.classTypes;
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
        }

        async Task UpdateTag()
        {
            if (SelectedIndex < 0)
            {
                ShowTimedPopupError("vehicle class is required");
                return;
            }
            // The registration checked and sent is the one on the tag's own details, not a
            // separate field.
            if (string.IsNullOrWhiteSpace(TollTag.tollTag.tagDetails.vrn))
            {
                ShowTimedPopupError("vehicle registration is required");
                return;
            }

            await SendAndShowStatus("Updating Tag...", MaskType.Black, () =>
            {
                // Built inside the callback, so the request uses the values at the moment
                // SendAndShowStatus calls it. The serial and third-party reference are kept from
                // the tag, the class comes from the picker, and the registration is trimmed and
                // upper-cased.
                var details = TollTag.tollTag.tagDetails;
                var request = new UpdateTollTagRequest
                {
                    tollTagDetails = new TollTagDetails(details.serialNumber, VehicleClasses[SelectedIndex].vehicleClassID, details.vrn.Trim().ToUpper(), details.thirdPartyReference)
                };
                return RestService.Shared.Tolling_UpdateTollTag(request);
            });
        }

        async Task UpdateEV()
        {
            if (SelectedEVClassIndex < 0)
            {
                ShowTimedPopupError("EV class is required");
                return;
            }

            // The registration is sent as stored on the tag, without the trimming and upper-casing
            // UpdateTag applies.
            await SendAndShowStatus("Updating Tag...", MaskType.Black, () => RestService.Shared.Tolling_EV_Update(new TollTagEVDeclarationRequest
            {
                evClassID = EVClasses[SelectedEVClassIndex].evClassID,
                serialNumber = TollTag.tollTag.tagDetails.serialNumber,
                vrn = TollTag.tollTag.tagDetails.vrn
            }));
        }

        /// <summary>
        /// The access request carries only the tag's serial number; change is whichever of the
        /// three RestService access calls the command passed in.
        /// </summary>
        Task ChangeTagAccess(Func<AccessTagRequest, Task<RCResponse>> change) =>
            SendAndShowStatus("Updating Car Park Access...", MaskType.Black, () => change(new AccessTagRequest { serialNumber = TollTag.tollTag.tagDetails.serialNumber }));
    }
}
