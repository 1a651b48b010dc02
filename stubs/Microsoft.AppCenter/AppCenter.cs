// Stand-in for Microsoft.AppCenter (+ Analytics, Crashes): records the errors reported in StandIn.AppCenterLog.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// An empty body here; App Center starts the listed services with the secret.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            lock (StandIn.AppCenterLog.Sync)
                StandIn.AppCenterLog.Errors.Add(exception);
        }
    }
}
