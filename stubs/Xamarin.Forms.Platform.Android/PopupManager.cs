// Stand-in for Xamarin.Forms.Platform.Android's PopupManager: answers a page's DisplayActionSheet as a test set it.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    static class PopupManager
    {
        // MessagingCenter holds subscribers weakly, so the subscriber stays referenced here.
        static readonly object subscriber = new object();
        static bool subscribed;

        internal static void Subscribe()
        {
            lock (subscriber)
            {
                if (subscribed)
                    return;
                subscribed = true;
            }
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, arguments) =>
            {
                string answer;
                lock (StandIn.Screen.ActionSheets)
                {
                    StandIn.Screen.ActionSheets.Add(arguments.Title);
                    answer = StandIn.Screen.ActionSheetAnswers.Count > 0 ? StandIn.Screen.ActionSheetAnswers.Dequeue() : arguments.Cancel;
                }
                arguments.SetResult(answer);
            });
        }
    }
}
