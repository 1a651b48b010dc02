// Stand-in for the app's backend: the users' additional vehicles, confirmed vehicle details and parking sessions.
using System;
using System.Collections.Generic;

namespace CalraRaApi
{
    public partial class Store
    {
        /// <summary>Every user's additional vehicles ("friends").</summary>
        public List<FriendVehicle> Vehicles { get; } = new List<FriendVehicle>();
        public int LastFriendID { get; set; }
        /// <summary>(user, registration) pairs whose details the user confirmed.</summary>
        public HashSet<(int userID, string vrn)> ConfirmedVehicles { get; } = new HashSet<(int, string)>();
        /// <summary>Every parking session, ended ones too; a session is active until its Expiry (UTC).</summary>
        public List<ParkingSession> ParkingSessions { get; } = new List<ParkingSession>();
    }

    public class FriendVehicle
    {
        public User User { get; set; }
        public int friendID { get; set; }
        public string label { get; set; } = "";
        public string vrn { get; set; } = "";
        public DateTime dateCreated { get; set; }
        public DateTime dateEdited { get; set; }
    }

    public class ParkingSession
    {
        public User User { get; set; }
        public string Vrn { get; set; } = "";
        public string Label { get; set; } = "";
        public int ZoneID { get; set; }
        public string ZoneName { get; set; } = "";
        public DateTime Expiry { get; set; }
    }
}
