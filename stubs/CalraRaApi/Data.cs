// Stand-in for the app's backend: the operator's data, read from data.json at start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace CalraRaApi
{
    /// <summary>
    /// One property per top-level key of data.json, named as the key. Other areas add their keys
    /// in their own part of this class (Data.&lt;Area&gt;.cs); a key left out of the file keeps the
    /// property's initial value.
    /// </summary>
    public partial class Data
    {
        /// <summary>The credential set a provisioned phone holds; Management/Login accepts only this.</summary>
        public AppCredentials appCredentials { get; set; } = new AppCredentials();
        public List<Announcement> announcements { get; set; } = new List<Announcement>();
        /// <summary>The app closure note shown to every user; null or absent means none.</summary>
        public ClosureNote appClosure { get; set; }
        public string registerTerms { get; set; } = "";
        public List<Country> countries { get; set; } = new List<Country>();

        public static Data Load(string path)
        {
            var options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            return JsonSerializer.Deserialize<Data>(File.ReadAllText(path), options) ?? new Data();
        }
    }

    public class AppCredentials
    {
        public string authID { get; set; } = "";
        public string username { get; set; } = "";
        public string password { get; set; } = "";
    }

    public class Announcement
    {
        public int recordID { get; set; }
        public string title { get; set; } = "";
        public string message { get; set; } = "";
        public DateTime dateCreated { get; set; }
        public bool urgent { get; set; }
    }

    public class ClosureNote
    {
        public bool lockItOnScreen { get; set; }
        public string title { get; set; } = "";
        public string message { get; set; } = "";
        public string buttonText { get; set; } = "";
        public string buttonLink { get; set; } = "";
    }

    public class Country
    {
        public int countryID { get; set; }
        public string longName { get; set; } = "";
        public string shortName { get; set; } = "";
    }
}
