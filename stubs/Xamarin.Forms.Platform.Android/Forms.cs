// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init: sets up Xamarin.Forms for a phone without a screen.
using System;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);

            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();

            // As the platform does: reads the [assembly: Dependency], ExportEffect and style
            // attributes of the assemblies loaded now; there are no renderers to register.
            Registrar.RegisterAll(new Type[0]);
        }
    }
}
