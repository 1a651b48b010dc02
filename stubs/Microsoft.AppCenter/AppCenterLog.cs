// Stand-in for Microsoft.AppCenter: what the app reported, for a test to read.
using System;
using System.Collections.Generic;

namespace StandIn
{
    public static class AppCenterLog
    {
        internal static readonly object Sync = new object();

        /// <summary>Each exception passed to Crashes.TrackError, in order.</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();
    }
}
