/*
 * Loads announcements from the API, keeps them in a plain list, and shows each urgent, unopened
 * one as a dialog before the list view is filled. The parameterless constructor serves the list
 * page. The other constructor wraps a single announcement and takes its title. GetAnnouncements is
 * the entry point: it calls ShowUrgentAnnouncements, which reports each acknowledged announcement
 * through AnnoucementOpened and marks it opened locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using Xamarin.Forms;
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Maps = Xamarin.Forms.Maps;
using Xamarin.Forms.Maps;
using CalraRa.Helpers;
using CalraRa.ResponseModels;
using CalraRa.Services;
using CalraRa.ViewModels;
using CalraRa.Shared.Models;
using CalraRa.Shared.Models.Announcements.Response;
using CalraRa.Shared.Models.Announcements;

namespace CalraRa.Shared.ViewModels
{
    public class AnnouncementViewModel : ViewModelBase
    {
        // Properties
        private Announcement announcement = new Announcement();
        public Announcement Announcement
        {
            get { return announcement; }
            set { SetProperty(ref announcement, value); }
        }

        // Lists
        public ObservableRangeCollection<Announcement> Announcements { get; } = new ObservableRangeCollection<Announcement>();
        /// <summary>
        /// Holds the last successful, non-empty response. ShowUrgentAnnouncements reads and updates
        /// it, and the bound Announcements collection is built from it.
        /// </summary>
        public List<Announcement> announcementList = new List<Announcement>();

        // commands
        public ICommand GetAnnouncementsCommand => new Command(async () => await GetAnnouncements(true));
        

        // Constructor
        public AnnouncementViewModel(Announcement announcement) : base(null)
        {
            Announcement = announcement;
            // The announcement passed in must not be null, since its title is read here.
            Title = announcement.title;
        }

        public AnnouncementViewModel() : base(null)
        {
            Title = "Announcements";
        }


        // Methods
        public async Task GetAnnouncements(bool isListView = false)
        {
            if (IsBusy)
                return;

            // Start
            try
            {
                IsBusy = true;

                var apiResponse = await RestService.Shared.Announcements_GetAnnouncements();
                if (apiResponse.status.success)
                {
                    // An empty or failed response leaves both lists unchanged, so the list title
                    // then shows the previous count.
                    if (apiResponse.announcements.Count > 0)
                    {
                        announcementList = apiResponse.announcements;

                        // Urgent dialogs are awaited before the list is replaced, so the list page
                        // fills only after the user has dealt with every prompt.
                        await ShowUrgentAnnouncements();

                        if(isListView)
                        {
                            // Ordered by recordID, highest first.
                            Announcements.ReplaceRange(announcementList.OrderByDescending(x => x.recordID));
                        }
                       
                    }
                }

                if(isListView)
                {
                    Title = $"Announcements ({Announcements.Count})";
                }
            }
            catch (Exception e)
            {
                CrashError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async Task ShowUrgentAnnouncements()
        {
            // Only urgent announcements not yet opened qualify. Each is shown in turn, and the
            // loop waits for one dialog to close before showing the next.
            var urgentAnnouncement = announcementList.Where(x => x.urgent && x.opened == false).ToList();
           
            if (urgentAnnouncement.Count > 0)
            {
                foreach (var row in urgentAnnouncement)
                {
                    // The cancel label is passed as an empty string. Only a true result reports
                    // the announcement and marks it opened.
                    var promptResult = await UserDialogs.Instance.ConfirmAsync(row.message, row.title, "OK", "");
                    if (promptResult)
                    {
                        await AnnoucementOpened(row.recordID);

                        // Every entry with the same recordID is flagged, so a duplicate will not
                        // prompt again on a later call over this list.
                        foreach(var thisRow in announcementList)
                        {
                            if(thisRow.recordID == row.recordID)
                            {
                                thisRow.opened = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Posts one announcement's recordID as opened; nothing is done with the reply.
        /// </summary>
        public async Task AnnoucementOpened(int recordID)
        {
            var openedRequest = new AnnouncementOpened
            {
                recordID = recordID
            };

            var apiResponse = await RestService.Shared.Announcements_Opened(openedRequest);
            var status = apiResponse.success;

        }
    }
}
