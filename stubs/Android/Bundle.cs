// Stand-in for Mono.Android's Android.OS.Bundle: string values by key, as intents and messages carry them.
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public Bundle()
        {
        }

        public Bundle(Bundle b)
        {
            foreach (var pair in b.Values)
                Values[pair.Key] = pair.Value;
        }

        public void PutString(string key, string value)
        {
            Values[key] = value;
        }

        public string GetString(string key)
        {
            return Values.TryGetValue(key, out var value) ? value : null;
        }
    }
}
