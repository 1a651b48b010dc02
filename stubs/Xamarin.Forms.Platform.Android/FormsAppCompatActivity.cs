// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: loads the app and starts it as the activity starts.
using System;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        protected void LoadApplication(Application application)
        {
            if (application == null)
                throw new ArgumentNullException(nameof(application));

            Application.SetCurrentApplication(application);
            var platform = new Platform(application);
            StandIn.Screen.Application = application;

            // What the activity's start does next: the app's OnStart, then its page appears.
            application.SendStart();
            platform.Refresh();
        }
    }
}
