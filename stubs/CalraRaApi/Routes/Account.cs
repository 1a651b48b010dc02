// Stand-in for the app's backend: the token, account, announcement, app closure and push-token routes.
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CalraRaApi.Routes
{
    public static class Account
    {
        public static void Map(RouteGroupBuilder api, Store store)
        {
            // Management token: authID in clear, credentials = "username|password|yyyy/MM/dd HH:mm:ss"
            // encrypted with the username as key (the app's DataSecs scheme).
            api.MapPost("Management/Login", (ManagementTokenRequest r) => Api.Locked(store, () =>
            {
                var app = store.Data.appCredentials;
                var parts = Decrypt(r.credentials, app.username)?.Split('|');
                if (r.authID != app.authID || parts?.Length != 3 || parts[0] != app.username || parts[1] != app.password
                    || !DateTime.TryParseExact(parts[2], "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                    return new { status = Api.Status(2, "This app is not recognised by the parking service.") };
                var token = store.NewManagementToken(out var created, out var expiry);
                return new { status = Api.Ok("Access granted."), token, dateCreated = created, expiryDate = expiry };
            })).AllowAnonymous();

            // loginPass is "<password>|<encrypted device data>": the password is what comes before the last '|'.
            api.MapPost("Subscriber/Login", (LoginRequest r) => Api.Locked(store, () =>
            {
                var password = r.loginPass ?? "";
                if (password.LastIndexOf('|') >= 0)
                    password = password.Substring(0, password.LastIndexOf('|'));
                var user = store.FindByEmail(r.loginName);
                if (user == null || user.Password != password)
                    return new { status = Api.Fail("Invalid e-mail or password.") };
                var t = store.NewUserToken(user);
                return new { status = Api.Ok("Logged in."), details = Details(user, t.Token), tokenResponse = TokenResponse(t) };
            }));

            api.MapPost("Subscriber/Token/ReIssue", (ReIssueTokenRequest r) => Api.Locked(store, () =>
            {
                if (r.token == null || !store.UserTokens.TryGetValue(r.token, out var old) || old.ReIssueKey != r.reissueKey || old.User.Closed)
                    return new { status = Api.Fail("Your session has ended, please log in again.") };
                store.UserTokens.Remove(r.token);
                return TokenResponse(store.NewUserToken(old.User));
            }));

            api.MapPost("User/Register", (RegisterRequest r) => Api.Locked(store, () =>
            {
                var email = r.contactDetails?.email?.Trim() ?? "";
                if (email == "" || string.IsNullOrEmpty(r.password))
                    return new { status = Api.Fail("Please enter an e-mail address and a password.") };
                if (!r.agreeToTermsAndConditions)
                    return new { status = Api.Fail("Please agree to the terms and conditions.") };
                if (store.FindByEmail(email) != null)
                    return new { status = Api.Fail("An account with this e-mail address already exists.") };
                r.contactDetails.email = email;
                return new { status = Api.Ok("Your account has been created, please log in."), details = Details(store.Register(r), "") };
            }));

            api.MapGet("User/Register/TermsAndConditions", () => Api.Locked(store, () =>
                new { status = Api.Ok("Terms and conditions"), text = store.Data.registerTerms }));

            api.MapPost("Account/Password/Reset", (ResetPasswordRequest r) => Api.Locked(store, () =>
            {
                var user = store.FindByEmail(r.email);
                if (user == null)
                    return Api.Fail("No account was found for this e-mail address.");
                store.PasswordResets.Add((user.ContactDetails.email, r.returnURI));
                return Api.Ok("A password reset e-mail has been sent to " + user.ContactDetails.email + ".");
            }));

            api.MapGet("Account/Details/{userToken}", (string userToken) => Api.ForUser(store, userToken, u =>
                new { status = Api.Ok("Account details"), details = Details(u, userToken) }));

            api.MapPut("Account/Update/ContactDetails", (UpdateAccountDetails r) => Api.ForUser(store, r.userReference, u =>
            {
                var email = r.contactDetails?.email?.Trim() ?? "";
                if (email == "")
                    return Api.Fail("Please enter an e-mail address.");
                var other = store.FindByEmail(email);
                if (other != null && other != u)
                    return Api.Fail("Another account uses this e-mail address.");
                r.contactDetails.email = email;
                u.ContactDetails = r.contactDetails;
                return Api.Ok("Your details have been updated.");
            }));

            api.MapPut("Account/Update/Password", (UpdatePasswordRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                if (u.Password != r.oldPassword)
                    return Api.Fail("Your current password is incorrect.");
                if (string.IsNullOrEmpty(r.newPassword))
                    return Api.Fail("Please enter a new password.");
                u.Password = r.newPassword;
                return Api.Ok("Your password has been changed.");
            }));

            api.MapPut("Account/Update/Marketing", (UpdateMarketingPreferencesRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                u.AcceptsMarketing = r.acceptsMarketing;
                return Api.Ok("Your marketing preferences have been updated.");
            }));

            api.MapGet("Account/Countries", () => Api.Locked(store, () =>
                new { status = Api.Ok("Countries"), countries = store.Data.countries }));

            api.MapGet("Account/Balance/{userToken}", (string userToken) => Api.ForUser(store, userToken, u =>
                new
                {
                    status = Api.Ok("Balance"),
                    balance = new { balance = u.Balance, debit = u.Transactions.Sum(t => t.debit), credit = u.Transactions.Sum(t => t.credit) }
                }));

            api.MapGet("Account/VRNList/{userToken}", (string userToken) => Api.ForUser(store, userToken, u =>
                new { status = Api.Ok("Vehicle registrations"), vrns = u.Vrn == "" ? new string[0] : new[] { u.Vrn } }));

            api.MapPut("Account/Update/VRN", (UpdateRegistrationRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var vrn = (r.vrn ?? "").Trim().ToUpperInvariant();
                if (vrn == "")
                    return Api.Fail("Please enter a vehicle registration.");
                u.Vrn = vrn;
                return Api.Ok("Your vehicle registration has been updated.");
            }));

            api.MapPost("Account/Unsubscribe/User", (UnsubscribeUserRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                if (!r.agreedTerms)
                    return Api.Fail("Please agree to the terms to unsubscribe.");
                if (!string.Equals((r.email ?? "").Trim(), u.ContactDetails.email, StringComparison.OrdinalIgnoreCase))
                    return Api.Fail("The e-mail address does not match this account.");
                u.Closed = true;
                foreach (var t in store.UserTokens.Values.Where(t => t.User == u).ToList())
                    store.UserTokens.Remove(t.Token);
                return Api.Ok("Your account has been closed.");
            }));

            api.MapGet("Announcement/List/{userToken}", (string userToken) => Api.ForUser(store, userToken, u =>
                new
                {
                    status = Api.Ok("Announcements"),
                    announcements = store.Data.announcements.Select(a => new
                    {
                        a.recordID, a.title, a.message, a.dateCreated, a.urgent, opened = u.OpenedAnnouncements.Contains(a.recordID)
                    }).ToList()
                }));

            api.MapPost("Announcement/Opened", (AnnouncementOpened r) => Api.ForUser(store, r.userReference, u =>
            {
                if (!store.Data.announcements.Any(a => a.recordID == r.recordID))
                    return Api.Fail("Announcement not found.");
                u.OpenedAnnouncements.Add(r.recordID);
                return Api.Ok("Announcement marked as read.");
            }));

            // The app-wide closure note (no user token needed).
            api.MapGet("Announcements/AppClosure", () => Api.Locked(store, () =>
                new
                {
                    status = Api.Ok(store.Data.appClosure == null ? "No closure notice" : "Closure notice"),
                    showAppClosureNotification = store.Data.appClosure != null,
                    details = store.Data.appClosure ?? new ClosureNote()
                }));

            api.MapPost("Manage/User/Account/Token/Add", (PushTokenRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                u.PushToken = r.token ?? "";
                return Api.Ok("Push notifications are set up.");
            }));
        }

        /// <summary>The UserDetails shape.</summary>
        public static object Details(User u, string userReference) => new
        {
            balance = (double)u.Balance,
            acceptsMarketing = u.AcceptsMarketing,
            paymentInfo = new { paymentTypeID = u.PaymentTypeID, paymentType = u.PaymentType },
            decal = "",
            vrn = u.Vrn,
            userReference,
            contactDetails = u.ContactDetails,
            userAccountTypes = new { parkingUser = true, tollingUser = false, reservationUser = false }
        };

        /// <summary>The ManagementUserTokenResponse shape.</summary>
        static object TokenResponse(UserToken t) => new
        {
            status = Api.Ok("Session started."),
            token = t.Token,
            reIssueKey = t.ReIssueKey,
            dateCreated = t.DateCreated,
            expiryDate = t.ExpiryDate
        };

        /// <summary>
        /// Reads a string encrypted as the app's DataSecs does: AES-256-CBC, PKCS7, key and IV the first 48
        /// bytes of PBKDF2-HMAC-SHA1(key, 8 zero bytes, 1001 rounds), Base64. Null when it doesn't decrypt.
        /// </summary>
        static string Decrypt(string text, string key)
        {
            try
            {
                var keyIV = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(key), new byte[8], 1001, HashAlgorithmName.SHA1, 48);
                using (var aes = Aes.Create())
                {
                    aes.Key = keyIV.Take(32).ToArray();
                    return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), keyIV.Skip(32).ToArray()));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

namespace CalraRaApi
{
    // The account request bodies, with the client models' names.
    public record ManagementTokenRequest(string authID, string credentials);
    public record LoginRequest(string loginName, string loginPass, string managementToken);
    public record ReIssueTokenRequest(string managementToken, string token, string reissueKey);
    public record UpdateAccountDetails(string userReference, ContactDetails contactDetails);
    public record UpdatePasswordRequest(string oldPassword, string newPassword, string userReference);
    public record ResetPasswordRequest(string email, string returnURI);
    public record UpdateMarketingPreferencesRequest(string userReference, bool acceptsMarketing);
    public record UpdateRegistrationRequest(string userReference, string vrn);
    public record UnsubscribeUserRequest(string userReference, string email, bool agreedTerms);
    public record AnnouncementOpened(string userReference, int recordID);
    public record PushTokenRequest(string userReference, string token);

    public class RegisterRequest
    {
        public ContactDetails contactDetails { get; set; } = new ContactDetails();
        public string password { get; set; } = "";
        public string vrn { get; set; } = "";
        public string referralCode { get; set; } = "";
        public bool agreeToTermsAndConditions { get; set; }
    }
}
