/*
 * Holds the app's configuration in one static class. Fixed endpoints and return addresses are
 * constants, and user and session state are properties backed by Xamarin.Essentials Preferences,
 * so those values persist across app restarts. Each property uses its own name, via nameof, as its
 * storage key, so renaming a property leaves the value saved under the old key unread. Every
 * getter supplies a default when nothing has been stored. EncryptedEmailAddress alone transforms
 * its data, passing it through DataSecs with a key held in this class on the way in and on the way
 * out.
 */
using System;
using Xamarin.Essentials;
using CalraRa.Helpers;

namespace CalraRa
{
	public static class Settings
    {
        /// <summary>
        /// APIAddress returns this value until some other address has been stored through its
        /// setter.
        /// </summary>
        public const string primaryAPIAddress = @"https://bookings.parking-service.example/PRTAPI/";
        public const string secondaryAPIAddress = @"https://api2.parking-service.example/PRTAPI/";
        public const string resetPasswordReturnURI = @"https://bookings.parking-service.example/MyAccount/Home/Information?s=reset_success";
        public const string addCardReturnUri = @"https://payment/newcardadded";
        public const string parkNewCardReturnUri = @"https://payment/parking_success";
        public const string topupNewCardReturnUri = @"https://payment/topup_success";
        public const string orderTollTagNewCardReturnURI = @"https://bookings.parking-service.example/MyAccount/Home/Information?s=tag_order_success";
        public const string tolltagPlansInfoUri = @"https://bookings.parking-service.example/pmui/OrderTagStep1?loc=app";
        public const string offStreetParkingInfoUri = @"https://bookings.parking-service.example/pmui/Home/OffStreetParkingApp";

        public const string googlePayTerminalID = @"<GOOGLE_PAY_TERMINAL_ID>";
        public const string appleMerchantIdentifierLive = @"<APPLE_MERCHANT_ID_LIVE>";
        public const string appleMerchantIdentifierTest = @"<APPLE_MERCHANT_ID_TEST>";

        /// <summary>
        /// Both the getter and the setter of EncryptedEmailAddress use this key, so any stored
        /// ciphertext is always decrypted with whatever value this constant currently has.
        /// </summary>
        const string _emailKey = "<EMAIL_ENCRYPTION_KEY>";

        public static string iOSU
        {
            // The literal default is returned until the setter has stored a value under the key
            // "iOSU". The five properties that follow work the same way, each with its own
            // default.
            get => Preferences.Get(nameof(iOSU), "<IOS_USER>");
            set => Preferences.Set(nameof(iOSU), value);
        }

        public static string iOSP
        {
            get => Preferences.Get(nameof(iOSP), "<IOS_PASSWORD>");
            set => Preferences.Set(nameof(iOSP), value);
        }

        public static string iOSAID
        {
            get => Preferences.Get(nameof(iOSAID), "<IOS_APP_ID>");
            set => Preferences.Set(nameof(iOSAID), value);
        }

        public static string andU
        {
            get => Preferences.Get(nameof(andU), "<ANDROID_USER>");
            set => Preferences.Set(nameof(andU), value);
        }

        public static string andP
        {
            get => Preferences.Get(nameof(andP), "<ANDROID_PASSWORD>");
            set => Preferences.Set(nameof(andP), value);
        }

        public static string andAID
        {
            get => Preferences.Get(nameof(andAID), "<ANDROID_APP_ID>");
            set => Preferences.Set(nameof(andAID), value);
        }

        public static string APIAddress
        {
            // Switching to the secondary address only takes effect once it is assigned here. The
            // choice is then kept across launches, because reads prefer the stored value over the
            // primary default.
            get => Preferences.Get(nameof(APIAddress), primaryAPIAddress);
            set => Preferences.Set(nameof(APIAddress), value);
        }

        public static string EmailAddress
        {
            // This is stored under its own key, separate from EncryptedEmailAddress, and neither
            // setter updates the other.
            get => Preferences.Get(nameof(EmailAddress), string.Empty);
            set => Preferences.Set(nameof(EmailAddress), value);
        }

        public static string EncryptedEmailAddress
        {
            get
            {
                // An empty stored value skips decryption and comes back as string.Empty, so "never
                // set" and "set to empty" read the same.
                var ciphedData = Preferences.Get(nameof(EncryptedEmailAddress), string.Empty);
                if (!string.IsNullOrEmpty(ciphedData))
                    return DataSecs.DecryptString(ciphedData, DataSecs.ToSecureString(_emailKey));
                else
                    return ciphedData;
            }
            set
            {
                var data = value;
                // Null or empty input is stored without calling EncryptString. Any other value,
                // such as an address, is stored only in encrypted form and is decrypted by the
                // getter on each read.
                if (!string.IsNullOrEmpty(data))
                    data = DataSecs.EncryptString(data, DataSecs.ToSecureString(_emailKey));
                Preferences.Set(nameof(EncryptedEmailAddress), data);
            }
        }

        public static int ZoneID
        {
            // When nothing has been stored, -1 is returned, and CityID below uses the same
            // default.
            get => Preferences.Get(nameof(ZoneID), -1);
            set => Preferences.Set(nameof(ZoneID), value);
        }

        public static int CityID
        {
            get => Preferences.Get(nameof(CityID), -1);
            set => Preferences.Set(nameof(CityID), value);
        }

        public static bool ShowMap
        {
            // Until a value is stored, the map defaults to hidden while ads default to shown.
            get => Preferences.Get(nameof(ShowMap), false);
            set => Preferences.Set(nameof(ShowMap), value);
        }

        public static bool ShowAds
        {
            get => Preferences.Get(nameof(ShowAds), true);
            set => Preferences.Set(nameof(ShowAds), value);
        }

        public static string PushToken
        {
            get => Preferences.Get(nameof(PushToken), string.Empty);
            set => Preferences.Set(nameof(PushToken), value);
        }

        public static bool PushTokenNeedsUpdating
        {
            // This flag is kept under a separate key from PushToken, so setting the token does not
            // change it.
            get => Preferences.Get(nameof(PushTokenNeedsUpdating), false);
            set => Preferences.Set(nameof(PushTokenNeedsUpdating), value);
        }

        /// <summary>
        /// When the app closure notice was last checked; never checked reads as DateTime.MinValue.
        /// </summary>
        public static DateTime LastChecked
        {
            get => Preferences.Get(nameof(LastChecked), DateTime.MinValue);
            set => Preferences.Set(nameof(LastChecked), value);
        }

        /// <summary>
        /// The area of the last confirmed booking; -1 means none yet.
        /// </summary>
        public static int AreaID
        {
            get => Preferences.Get(nameof(AreaID), -1);
            set => Preferences.Set(nameof(AreaID), value);
        }

        public static string UserAuthenticationToken
        {
            // When nothing has been saved, an empty string, not null, is returned, as with the two
            // token-class properties below.
            get => Preferences.Get(nameof(UserAuthenticationToken), string.Empty);
            set => Preferences.Set(nameof(UserAuthenticationToken), value);
        }

        public static string ManagementUserTokenClass
        {
            get => Preferences.Get(nameof(ManagementUserTokenClass), string.Empty);
            set => Preferences.Set(nameof(ManagementUserTokenClass), value);
        }

        public static string ManagementTokenClass
        {
            get => Preferences.Get(nameof(ManagementTokenClass), string.Empty);
            set => Preferences.Set(nameof(ManagementTokenClass), value);
        }

        public static DateTime AnnouncementsLastRefreshedDate
        {
            // The default is evaluated on every read, so until a value is stored each read returns
            // the current UTC time rather than a fixed date.
            get => Preferences.Get(nameof(AnnouncementsLastRefreshedDate), DateTime.UtcNow);
            set => Preferences.Set(nameof(AnnouncementsLastRefreshedDate), value);
        }

    }
}
