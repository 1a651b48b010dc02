// The phone's part of a start and no more: provisions the device preferences, starts MainActivity
// as Android would, and prints the page the app shows.
using System;
using System.IO;
using CalraRa;
using CalraRa.Droid;
using CalraRa.Helpers;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Example
{
    public static class Phone
    {
        /// <summary>
        /// Stores the API address and the app credential set (encrypted with the access ID, as a
        /// provisioned phone holds it) in the device preferences.
        /// </summary>
        public static void Provision(string apiAddress)
        {
            var credentials = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))["appCredentials"];
            string authID = (string)credentials["authID"];
            Settings.APIAddress = apiAddress;
            Settings.andAID = authID;
            Settings.andU = DataSecs.EncryptString((string)credentials["username"], DataSecs.ToSecureString(authID));
            Settings.andP = DataSecs.EncryptString((string)credentials["password"], DataSecs.ToSecureString(authID));
        }

        /// <summary>Starts the app's activity and returns the page shown.</summary>
        public static Page Start()
        {
            StandIn.AndroidDevice.StartActivity(new MainActivity());
            return StandIn.Screen.Page;
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            Phone.Provision(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/PRTAPI/");
            var page = Phone.Start();
            Console.WriteLine($"{page.GetType().Name}: {page.Title}");
        }
    }
}
