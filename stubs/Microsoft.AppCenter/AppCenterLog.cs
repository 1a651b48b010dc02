// Stand-in for Microsoft.AppCenter: what the app reported, for a test to read.
using System;
using System.Collections.Generic;

namespace StandIn
{
    public static class AppCenterLog
    {
        internal static readonly object Sync = new object();

        /// <summary>The service types passed to AppCenter.Start.</summary>
        public static List<Type> Services { get; } = new List<Type>();
        /// <summary>Each Analytics.TrackEvent call, in order.</summary>
        public static List<(string Name, IDictionary<string, string> Properties)> Events { get; } = new List<(string Name, IDictionary<string, string> Properties)>();
        /// <summary>Each exception passed to Crashes.TrackError, in order.</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();

        public static void Reset()
        {
            lock (Sync)
            {
                Services.Clear();
                Events.Clear();
                Errors.Clear();
            }
        }
    }
}
