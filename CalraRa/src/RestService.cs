/*
 * Wraps the app's backend REST calls in one shared object. Each public method usually checks
 * tokens, puts the user reference into its request model or URL path, sends one request through a
 * newly built HttpClient and returns a typed response. Token state lives in Settings as serialized
 * JSON. CheckAuthenticationTokensAreValid refreshes the management token first and, when asked,
 * reissues the user token. Client() then reads the stored management token into its headers, so
 * the check has to finish before the client is built. In most methods non-2xx replies and
 * exceptions come back as status objects instead of throwing, and Api_CheckIsAlive with
 * SwapApiAddress moves Settings.APIAddress between two servers.
 */
using CalraRa.Models;
using CalraRa.Models.AccessTokens;
using CalraRa.Models.Device;
using CalraRa.Models.Reservation;
using CalraRa.Models.Reservation.ReservationResponse;
using CalraRa.RequestModels;
using CalraRa.ResponseModels;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using CalraRa.Shared.HubModels.Request;
using CalraRa.Shared.HubModels.Response;
using CalraRa.Shared.Models.Announcements;
using CalraRa.Shared.Models.GooglePayApplePay.Request;
using CalraRa.Shared.Models.OffStreetParking.Response;
using CalraRa.Shared.Models.Reservation.Request;
using CalraRa.Shared.Models.Reservation.Response;
using CalraRa.Shared.Models.Tolling.TollingRequest;
using CalraRa.Shared.Models.Tolling.TollingResponse;
using CalraRa.Shared.Models.VehicleManagement;
using CalraRa.Shared.Models.VehicleManagement.Request;
using CalraRa.Shared.Models.VehicleManagement.Response;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Xamarin.Forms;
using CalraRa.Models.Topup.TopupResponse;
using CalraRa.Shared.Models.Payment;
using CalraRa.Models.Parking.Request;
using CalraRa.Models.Parking.Response;
using CalraRa.Pages;
using CalraRa.HubModels.Request;
using CalraRa.HubModels.Response;
using Xamarin.Essentials;

namespace CalraRa
{    
    /// <summary>
    /// Apart from the three credential fields, the class keeps nothing between calls. All token
    /// state is read from and written to Settings, so two instances would share tokens while each
    /// picks its own credentials in its constructor.
    /// </summary>
    class RestService
    {
        // Shared supposed to be called as such: 
        // RestService.Shared 
        public static readonly RestService Shared = new RestService();

        /// <summary>
        /// These hold encrypted values. They are decrypted only when needed, with the access ID as
        /// key.
        /// </summary>
        string _aID = string.Empty;
        string _u = string.Empty;
        string _p = string.Empty;
        /// <summary>
        /// The platform picks which stored credential set and access ID are used for the lifetime
        /// of this singleton. Every platform other than iOS uses the Android set.
        /// </summary>
        public RestService()
        {
            var platform = Device.RuntimePlatform;
            if (platform == Device.iOS)
            {
                // The access ID must come from the same set as the user name and password.
                // DecryptUsername and DecryptPassword use it as their key, and
                // GetNewManagementAccessToken sends it as authID next to credentials built from
                // those two values.
                _u = Settings.iOSU;
                _p = Settings.iOSP;
                _aID = Settings.iOSAID;
            }
            else
            {
                _u = Settings.andU;
                _p = Settings.andP;
                _aID = Settings.andAID;
            }
        }

        #region HTTP_CLIENT
        /// <summary>
        /// Builds a new client on every call and reads Settings.APIAddress each time, so a server
        /// swap applies to the next request without a restart.
        /// </summary>
        HttpClient Client()
        {            
            // Create client and clear headers
            var httpClient = new HttpClient();
            // Requests longer than 15 seconds are cancelled. The resulting exception is caught by
            // each caller and turned into a failure response.
            httpClient.Timeout = TimeSpan.FromSeconds(15);            
            // new Uri throws on a null, empty or relative address. Callers build the client inside
            // their try blocks, so that exception becomes a failure status. Relative paths such as
            // "Account/Countries" are resolved against this base by standard URI rules: a base
            // ending in "/api/" gives "/api/Account/Countries", while a base without the trailing
            // slash has its last segment replaced.
            httpClient.BaseAddress = new Uri(Settings.APIAddress);
            // Clearing the headers is harmless on a fresh client. It keeps the header set exactly
            // as listed below.
            httpClient.DefaultRequestHeaders.Clear();
            httpClient.DefaultRequestHeaders.Accept.Clear();

            // Set content type to JSON
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(@"application/json"));
                        
            // Retrieve management token
            var managementTokenClass = DeserializeAndReturnManagementTokenClass();
            // Without a stored successful, non-empty token, the client is sent with no auth
            // headers at all instead of failing here.
            if (managementTokenClass.status.success && (!string.IsNullOrEmpty(managementTokenClass.token)))
            {
                // The value sent is whatever the last successful management login stored. A token
                // that has since expired is still sent here, because expiry is only checked in
                // CheckManagementTokenExpiry and not while the client is built. Add validates
                // header values and throws for malformed text, which the caller's catch then turns
                // into a status.
                httpClient.DefaultRequestHeaders.Add("x-credentials-auth", managementTokenClass.token);
                // The access ID goes with the token on every request. Both headers are added
                // together or not at all.
                httpClient.DefaultRequestHeaders.Add("x-access-ID", _aID);
            }
            
            // Every caller shown wraps this in a using block, so each client serves one request
            // and is disposed right after the reply is read.
            return httpClient;
        }
        #endregion

        #region AUTHENTICATION_TOKENS
        
        /// <summary>
        /// Returns management token if username and password match
        /// </summary>
        /// <returns>Returns management token response model</returns>
        public async Task<ManagementTokenResponse> Management_Token_Login(ManagementTokenRequest model)
        {
            // Stays a default response when the server returns non-2xx or an exception occurs.
            // Only its status is replaced.
            var result = new ManagementTokenResponse();
            try
            {
                using (var client = Client())
                {
                    // Sent through Client(), which attaches any old stored management token. The
                    // login body carries its own credentials.
                    var httpResult = await client.PostAsync("Management/Login", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        // The body is trusted as it comes. If it is a failure response, its own
                        // status is what GetNewManagementAccessToken checks.
                        result = JsonConvert.DeserializeObject<ManagementTokenResponse>(await httpResult.Content.ReadAsStringAsync());                        
                    }
                    else
                    {
                        // The replacement status is what GetNewManagementAccessToken checks before
                        // storing anything. The rest of the default response is returned
                        // untouched.
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                // ExceptionFailureResponse also sends the exception to crash reporting. A timeout
                // here, for example, is both logged and returned as a status with the exception's
                // message.
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Send request to server to deactivate user
        /// </summary>
        /// <returns>Returns response model</returns>
        public async Task<RCResponse> User_Account_UnsubscribeRequest(CalraRa.Shared.Models.Unsubscribe.UnsubscribeUserRequest model)
        {
            // When the token check fails, this default response is returned, not the check's
            // status. Callers cannot tell an auth failure from an empty reply.
            var result = new RCResponse();

            // The token check runs outside the try block and handles its own failures inside
            // CheckManagementTokenExpiry and CheckUserTokenExpiry. When the user token fails,
            // Logout has already cleared Settings and queued the login page before this method
            // returns.
            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // Set after the token check because that check may reissue and replace
            // UserAuthenticationToken.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // JsonString serializes the whole model, so the body includes the
                    // userReference that was set just above.
                    var httpResult = await client.PostAsync("Account/Unsubscribe/User", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        // Here the whole result is replaced and not only a status field, because
                        // RCResponse is itself the status type that FailedToConnectRCResponse
                        // builds.
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch covers both the request and the parse. A malformed body or a timeout
                // ends as the crash-logged failure response carrying the exception message.
                result = ExceptionFailureResponse(ex);
            }

            return result;
        }

        #endregion

        #region USER_ACCOUNT

        /// <summary>
        /// user login process
        /// </summary>
        /// <returns>Logs in user</returns>
        public async Task<LoginResponse> Customer_Token_Login(LoginRequest model)
        {
            // Login needs a management token but no user token, since the user token is what this
            // call obtains.
            var result = new LoginResponse();
            // Here the try starts before the management check, unlike in the user-token methods.
            // An exception thrown while checking, collecting device data or encrypting becomes a
            // status instead of reaching the login page.
            try
            {

                var managementTokenClass = await CheckManagementTokenExpiry();
                // When this succeeds, the management token has already been stored, so the
                // Client() built below sends it in the header as well as in the body.
                if (managementTokenClass.status.success)
                {
                    // The management token goes in the body as well as the header.
                    model.managementToken = managementTokenClass.token;
                    // The password field becomes "password|encrypted device data". The separator
                    // must be appended before the encrypted part.
                    model.loginPass += "|";
                    var devicePrefix = "";
                    // The device JSON is given a leading space, and the prefix is empty, so the
                    // encrypted plain text always starts with a space.
                    var deviceData = " " + CollectDeviceData();
                    // Device data is encrypted with the login name as key, so the server needs the
                    // same login name to read it.
                    var encryptedDeviceData = Helpers.DataSecs.EncryptString(devicePrefix + deviceData, Helpers.DataSecs.ToSecureString(model.loginName));
                    // Example: a loginPass of "abc" becomes "abc|" followed by the encrypted
                    // device text. The caller's model is changed in place, so reusing the same
                    // model for a second attempt would append a second separator and ciphertext.
                    model.loginPass += encryptedDeviceData;
                    using (var client = Client())
                    {
                        // The login goes out with the management token headers only. No user token
                        // exists yet at this point.
                        var httpResult = await client.PostAsync("Subscriber/Login", JsonString(model));
                        if (httpResult.IsSuccessStatusCode)
                        {
                            // The parsed reply is handed straight back. Nothing in this method
                            // writes a user token or user token response to Settings.
                            result = JsonConvert.DeserializeObject<LoginResponse>(await httpResult.Content.ReadAsStringAsync());
                            
                        }
                        else
                        {
                            result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                        }
                    }
                }
                else
                {
                    // The management failure is passed back whole, so the login page shows the
                    // real reason.
                    result.status = managementTokenClass.status;
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }

        /// <summary>
        /// Request to retrieve new subscriber token
        /// </summary>
        /// <returns>New Subscriber JWT Token Response Model</returns>
        public ManagementUserTokenResponse Customer_Reissue_Token(ReIssueTokenRequest model)
        {
            // This is the only synchronous request method in the class. It is called from
            // CheckUserTokenExpiry, which is not async.
            var result = new ManagementUserTokenResponse();

            try
            {
                // Client() attaches the stored management token headers. The body also carries the
                // management token that CheckUserTokenExpiry received from its caller, so both
                // come from the same refresh.
                using (var client = Client())
                {
                    // Blocks on the request and on the body read. An exception from either ends up
                    // in the catch below.
                    var httpResult = client.PostAsync("Subscriber/Token/ReIssue", this.JsonString(model)).Result;
                    if (httpResult.IsSuccessStatusCode)
                    {
                        // A failure in either .Result call surfaces as an AggregateException. The
                        // catch below still takes it, and the status message is then the
                        // aggregate's message and not the inner one.
                        result = JsonConvert.DeserializeObject<ManagementUserTokenResponse>(httpResult.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }

            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            // This goes back to CheckUserTokenExpiry, which stores it and updates the user token
            // only when its status is success.
            return result;
        }

        /// <summary>
        /// Registration process
        /// </summary>
        /// <returns>Registration Response model</returns>
        public async Task<RegisterResponse> Customer_Register(RegisterRequest model)
        {
            var result = new RegisterResponse();

            try
            {
                // Registration needs only a management token, since the user has no token yet.
                var managementTokenClass = await CheckManagementTokenExpiry();
                if (managementTokenClass.status.success)
                {
                    using (var client = Client())
                    {
                        // The model goes as the caller built it. No userReference is set, because
                        // registration happens before any user token exists.
                        var httpResult = await client.PostAsync("User/Register", JsonString(model));
                        if (httpResult.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<RegisterResponse>(await httpResult.Content.ReadAsStringAsync());
                            // Success register account
                        }
                        else
                        {
                            result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                        }
                    }
                }
                else
                {
                    // Only the message text is copied, not the success flag or code from the
                    // management status.
                    result.status.response = managementTokenClass.status.response;
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }

        /// <summary>
        /// Get accont details for AccountPage
        /// </summary>
        public async Task<LoginResponse> Customer_GetAccountDetails()
        {
            // A LoginResponse is reused here, so account details come back in the same shape as
            // the login reply.
            var result = new LoginResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The user token is part of the URL path, so it must be current. The check
                    // above may just have reissued it.
                    var httpResult = await client.GetAsync("Account/Details/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<LoginResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        // On a non-2xx reply only the status is filled in, and the account fields
                        // stay as the constructor left them.
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Update customer account details with updated personal information
        /// </summary>
        /// <returns>Returns response model</returns>
        public async Task<RCResponse> Customer_UpdateAccountDetails(UpdateAccountDetails model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // For PUT and POST calls the user token travels in the body as userReference, in place
            // of the path segment that the GET calls use.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // The auth headers carry only the management token and access ID, so
                    // userReference is the only place this request names the user.
                    var httpResult = await client.PutAsync("Account/Update/ContactDetails", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }

            return result;
        }

        /// <summary>
        /// Update customer account password
        /// </summary>
        /// <returns>Returns response model</returns>
        public async Task<RCResponse> Customer_UpdateAccountPassword(UpdatePasswordRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // Filled from Settings after the check, so any userReference the caller put in the
            // model is overwritten with the current token.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // The password change goes as a PUT. A non-2xx reply replaces the whole result
                    // with the -1 failure response.
                    var httpResult = await client.PutAsync("Account/Update/Password", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Reset password for loged out user
        /// </summary>
        /// <returns>Returns rc response</returns>
        public async Task<RCResponse> Customer_ResetAccountPassword(ResetPasswordRequest model)
        {
            var result = new RCResponse();

            try
            {
                // Resetting a password happens while signed out, so only the management token is
                // checked here and no user token is read or cleared.
                var managementTokenClass = await CheckManagementTokenExpiry();
                if (managementTokenClass.status.success)
                {
                    using (var client = Client())
                    {
                        // With no user token to add, the reset model is posted exactly as the
                        // caller built it.
                        var httpResult = await client.PostAsync("Account/Password/Reset", JsonString(model));
                        if (httpResult.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                        }
                        else
                        {
                            result = FailedToConnectRCResponse(httpResult.StatusCode);
                        }
                    }
                }
                else
                {
                    // Only the message text is copied into the default response.
                    result.response = managementTokenClass.status.response;
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }

            return result;
        }

        /// <summary>
        /// Terms for registration are read before sign-in, so only the management token is needed.
        /// </summary>
        public async Task<TermsAndConditionsResponse> Customer_GetRegisterTermsAndConditions()
        {
            var result = new TermsAndConditionsResponse();

            try
            {
                // This check never looks at the user token, so a user whose session has lapsed is
                // not signed out by opening the terms.
                var managementTokenClass = await CheckManagementTokenExpiry();
                if (managementTokenClass.status.success)
                {
                    using (var client = Client())
                    {
                        var httpResult = await client.GetAsync("User/Register/TermsAndConditions");
                        if (httpResult.IsSuccessStatusCode)
                        {
                            result = JsonConvert.DeserializeObject<TermsAndConditionsResponse>(await httpResult.Content.ReadAsStringAsync());
                        }
                        else
                        {
                            result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                        }
                    }
                }
                else
                {
                    result.status.response = managementTokenClass.status.response;
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }

        /// <summary>
        /// Update user account marketing preferences
        /// </summary>
        /// <returns>Returns response model</returns>
        public async Task<RCResponse> Customer_UpdateMarketingPreferences(Models.UpdateMarketingPreferencesRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // The marketing choices come from the caller's model. Only the user reference is
            // filled in here.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Sent as a PUT. As with the other RCResponse methods, the server's body
                    // becomes the result on a 2xx reply.
                    var httpResult = await client.PutAsync("Account/Update/Marketing", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }

            return result;
        }

        /// <summary> 
        /// Retreive a list of countries
        /// </summary>
        /// <returns>Returns CountriesResponse response</returns>

        public async Task<CountriesResponse> Customer_GetCountries()
        {
            var result = new CountriesResponse();

            // The full user-token check is run even though the path carries no user data. An
            // expired session therefore signs the user out here as well.
            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // Countries come back in a CountriesResponse. On a non-2xx reply only its
                    // status is set, and any list it holds stays as constructed.
                    var httpResult = await client.GetAsync("Account/Countries");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<CountriesResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// retreives the customer account balance etc.
        /// </summary>
        /// <returns>Returns CustomerBalanceResponse</returns>

        public async Task<CustomerBalanceResponse> Customer_GetCustomerBalance()
        {
            var result = new CustomerBalanceResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The balance route takes the user token as its last path segment. The same
                    // token identifies the user here as userReference does in the PUT methods.
                    var httpResult = await client.GetAsync("Account/Balance/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<CustomerBalanceResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }

        #endregion

        #region STREET_PARKING

        /// <summary>
        /// Retreive a list of parking cities for a country
        /// </summary>
        /// <returns>Returns ParkingCitiesResponse response</returns>

        public async Task<ParkingCitiesResponse> Parking_GetParkingCitiesForCountry(string countryID)
        {
            // Public reference data. Passing false means an expired user session neither blocks
            // this call nor causes a logout.
            var result = new ParkingCitiesResponse();

            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The country ID is added to the path unescaped, so it must already be a valid
                    // path segment.
                    var httpResult = await client.GetAsync("Parking/Cities/" + countryID);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<ParkingCitiesResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }
         
        /// <summary>
        ///  Retrieve the vehicle registrations for the vehicle registration list
        /// </summary>
        /// <returns>Returns ParkingVrnResponse response</returns>
        public async Task<ParkingVrnResponse> Parking_GetParkingVehicleRegistration()
        {
            var result = new ParkingVrnResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // Account/VRNList takes the user token in the path, and the registrations come
                    // back in a ParkingVrnResponse.
                    var httpResult = await client.GetAsync("Account/VRNList/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<ParkingVrnResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Updates the primary vehicle registration for the customers account.
        /// </summary>
        /// <returns>Returns response model</returns>

        public async Task<RCResponse> Parking_UpdateVehicleRegistration(UpdateRegistrationRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // The new registration itself is in the caller's model. This line only attaches the
            // account it belongs to.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // The update is sent as a PUT. Its result is a plain RCResponse with no
                    // registration data echoed back.
                    var httpResult = await client.PutAsync("Account/Update/VRN", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Returns if the account has an in progress parking session and if so what are the details
        /// </summary>
        /// <returns>Returns ParkingStatusResponse response</returns>

        public async Task<ParkingStatusResponse> Parking_GetParkingStatusList()
        {
            var result = new ParkingStatusResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // Parking/Parked with the user token returns the account's in-progress
                    // session. A failed call leaves ParkingStatusResponse as constructed apart
                    // from its status.
                    var httpResult = await client.GetAsync("Parking/Parked/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<ParkingStatusResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Retreive a list of parking zones for a city
        /// </summary>
        /// <returns>Returns ParkingZonesResponse response</returns>

        public async Task<ParkingZonesResponse> Parking_GetParkingZonesForCity(string cityID)
        {
            var result = new ParkingZonesResponse();

            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The ExtendedProperties route serves both the city-filtered and the full zone
                    // list. This one adds the city ID as a final path segment.
                    var httpResult = await client.GetAsync("Parking/Zones/ExtendedProperties/" + cityID);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<ParkingZonesResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Uses the same route as Parking_GetParkingZonesForCity without the city segment and
        /// returns every zone in the same response type, under the same management-only check.
        /// </summary>
        public async Task<ParkingZonesResponse> Parking_GetAllParkingZones()
        {
            var result = new ParkingZonesResponse();

            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.GetAsync("Parking/Zones/ExtendedProperties");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<ParkingZonesResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Retreives the information for a parking rate for one zone and duration
        /// </summary>
        /// <returns>Returns ParkingRateResponse response</returns>

        public async Task<ParkingRateResponse> Parking_GetParkingRate(string zoneID, string duration)
        {
            var result = new ParkingRateResponse();

            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The zone and duration become two path segments. A "/" inside either would
                    // shift the route.
                    var httpResult = await client.GetAsync("Parking/Rate/" + zoneID + "/" + duration);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        // The rate reply is parsed whole. A 2xx body with a failure status inside
                        // still counts as a reply for the caller to inspect.
                        result = JsonConvert.DeserializeObject<ParkingRateResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary> 
        /// Create parking session with credit balance from an account
        /// </summary>
        /// <returns>Returns ParkingPaymentResponse model</returns>

        public async Task<ParkingPaymentResponse> Parking_ParkCustomerStoredCredit(ParkUserStoredCreditRequest model)
        {
            var result = new ParkingPaymentResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // Paying from stored credit puts the user reference at the top level of the model. The
            // rest of the model comes from the caller unchanged.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // The stored-credit park request is a POST, and its reply is read as a
                    // ParkingPaymentResponse.
                    var httpResult = await client.PostAsync("Park/User/StoredCredit", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<ParkingPaymentResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Parking with a new card returns a TopupNewCardResponse, the same type used by
        /// Topup_TopupNewCard and Payment_StoreNewCard.
        /// </summary>
        public async Task<TopupNewCardResponse> Parking_ParkCustomerNewCard(ParkUserNewCardRequest model)
        {
            var result = new TopupNewCardResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // This request keeps the user reference inside details, not at the top level. A null
            // details object throws before the try block and so is not caught.
            model.details.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // The body is the whole model, with the user token inside its details object
                    // as set above.
                    var httpResult = await client.PostAsync("Park/User/NewCard", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<TopupNewCardResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }

        /// <summary>
        /// Returns a ParkingPaymentResponse like the stored-credit route, but the user reference
        /// sits in details as it does for the new-card route.
        /// </summary>
        public async Task<ParkingPaymentResponse> Parking_ParkCustomerStoredCard(ParkUserStoredCardRequest model)
        {
            var result = new ParkingPaymentResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // Same nested details layout as the new-card park request, so details must be set by
            // the caller.
            model.details.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.PostAsync("Park/User/StoredCard", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<ParkingPaymentResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Both wallet routes take the same request model, and only the path depends on the
        /// platform.
        /// </summary>
        public async Task<RCResponse> Parking_GoogleApplePay(GooglePayApplePayParkRequest model) 
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.details.userReference = Settings.UserAuthenticationToken;

            try
            {
                // Every platform other than iOS takes the Google Pay route.
                var uri = "Park/GooglePay";
                // Example: on iOS the request goes to Park/ApplePay. On Android, or on any other
                // platform value, it goes to Park/GooglePay.
                if (Device.RuntimePlatform == Device.iOS)
                    uri = "Park/ApplePay";

                using (var client = Client())
                {
                    var httpResult = await client.PostAsync(uri, JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        // Because the result is an RCResponse, a non-2xx reply replaces it whole
                        // with the -1 failure response.
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// No user reference is added here. The request model is posted exactly as the caller built
        /// it.
        /// </summary>
        public async Task<CalraRa.Shared.Models.Parking.Response.CardPaymentExtraChargeResponse> Parking_CardPayment_ExtraCharge(
            Shared.Models.Parking.Request.CardPaymentExtraChargeRequest model)
        {
            var result = new Shared.Models.Parking.Response.CardPaymentExtraChargeResponse();

            // The extra-charge lookup only checks the management token, so it works even if the
            // user session has lapsed.
            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The extra charge comes back in its own response type. Its status is the only
                    // field filled on failure.
                    var httpResult = await client.PostAsync("Parking/CardPayment/ExtraCharge", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<Shared.Models.Parking.Response.CardPaymentExtraChargeResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }

        #endregion

        #region PAYMENTS
        
        /// <summary>
        /// Completes the process of removing a card, required as cards are added asyncronously.
        /// </summary>
        /// <returns>Returns response model</returns>

        public async Task<RCResponse> Payment_RemoveCard(RemoveCardRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // The card to remove is named in the caller's model. This method only adds the user
            // token.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Removal is sent as a PUT to the stored-cards route, not as an HTTP DELETE.
                    var httpResult = await client.PutAsync("Account/StoredCards/RemoveCard", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Retrieve a list of stored cards on the account
        /// </summary>
        /// <returns>Returns StoredCardsResponse response</returns>

        public async Task<StoredCardsResponse> Payment_GetStoredCards()
        {
            var result = new StoredCardsResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The stored cards are listed by user token in the path, with the same token
                    // the check above may just have reissued.
                    var httpResult = await client.GetAsync("Account/StoredCards/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<StoredCardsResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Start process of adding a card to an existing customer  a card will be either be created as a stored card or a used once card depending on the details of the request object.
        /// </summary>
        /// <returns>Returns TopupNewCardResponse</returns>

        public async Task<TopupNewCardResponse> Payment_StoreNewCard(StoreNewCardRequest model)
        {
            var result = new TopupNewCardResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // Whether the card is kept as stored or used once depends on the caller's model. This
            // method only sets the user reference.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.PostAsync("Account/StoredCards/StoreNewCard", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        // The reply is read as a TopupNewCardResponse, shared with the new-card
                        // topup and park routes.
                        result = JsonConvert.DeserializeObject<TopupNewCardResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }
   #endregion

        #region PAYMENT_TOPUP
        
        /// <summary> 
        /// Retreive a list of topup amounts
        /// </summary>
        /// <returns>Returns TopupAmountsResponse response</returns>

        public async Task<TopupAmountsResponse> Topup_GetTopupAmounts()
        {
            var result = new TopupAmountsResponse();

            // Unlike Topup_GetAutoTopupAmounts below, this list goes through the full user check,
            // so an expired session signs the user out here even though no user data is sent.
            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // A plain GET with no body and no user data in the path.
                    var httpResult = await client.GetAsync("Account/TopUp/Amounts");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<TopupAmountsResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }

        /// <summary> 
        /// Retreive a list of autotopup amounts
        /// </summary>
        /// <returns>TopupAmountsResponse</returns>

        public async Task<TopupAmountsResponse> Topup_GetAutoTopupAmounts()
        {
            // No token check here. The request goes out with whatever management token is stored,
            // or with no auth headers if none is stored.
            var result = new TopupAmountsResponse();
            try
            {
                using (var client = Client())
                {
                    // Client() is built without any refresh first, so the headers hold whatever
                    // management token Settings already has, expired or not.
                    var httpResult = await client.GetAsync("Account/AutoTopUp/Amounts");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<TopupAmountsResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary> 
        /// Retrieves the current autotopup values for an account eg is the account configured for auto topup, the current amount and threshold etc    
        /// </summary>
        /// <returns>Returns AutoTopupAmountThresholdResponse response</returns>

        public async Task<AutoTopupAmountThresholdResponse> Topup_GetCurrentAmountAndThresholdForUser()
        {
            var result = new AutoTopupAmountThresholdResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;
            try
            {
                using (var client = Client())
                {
                    // The token in the path must be current. The check above may have reissued it.
                    var httpResult = await client.GetAsync("Account/AutoTopUp/CurrentAmountAndThrehold/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        // The reply's account settings are parsed as they come. On failure only
                        // the status is set.
                        result = JsonConvert.DeserializeObject<AutoTopupAmountThresholdResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary> 
        /// Completes the request to change the value of the exsiting autotopup amount. eg if the amount is changed from €20 to €50
        /// </summary>
        /// <returns>Returns response model</returns>

        public async Task<RCResponse> Topup_ChangeAutoTopupAmount(UpdateAutoTopupAmount model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // The new amount travels in the caller's model, and userReference ties it to the
            // signed-in account.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Sent as a PUT. The reply is a plain RCResponse with no updated values echoed
                    // back.
                    var httpResult = await client.PutAsync("Account/Update/AutoTopUp/Amount", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;

        }

        /// <summary> 
        /// Start process of making a payment with a new card.
        /// </summary>
        /// <returns>TopupNewCardResponse</returns>

        public async Task<TopupNewCardResponse> Topup_TopupNewCard(TopupNewCardRequest model)
        {
            var result = new TopupNewCardResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // The new card details come from the caller. Only the account reference is filled in
            // here.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Posted to the new-card topup route. The reply type matches the other
                    // new-card flows.
                    var httpResult = await client.PostAsync("Account/TopUp/Card/New", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<TopupNewCardResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary> 
        ///Completes the process of adding credit to an account using a card which is previously stored.
        /// </summary>
        /// <returns>Returns response model</returns>

        public async Task<RCResponse> Topup_TopupStoredCard(TopupStoredCardRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // The stored card and amount come from the caller's model. This line adds the account.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // A POST to the stored-card topup route. A non-2xx reply replaces the whole
                    // RCResponse.
                    var httpResult = await client.PostAsync("Account/TopUp/Card/Stored", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> Topup_GooglePayApplePay(CalraRa.Shared.Models.GooglePayApplePay.Request.TopupAccountGoogleApplePaymentRequest model)
        {
            // Unlike the other methods, a failed token check returns the check's own status, so
            // the caller sees why it failed.
            var result = await CheckAuthenticationTokensAreValid();
            if (!result.success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            // At this point result still holds the successful check status. It is replaced below
            // by the server reply or by a failure response.
            try
            {
                using (var client = Client())
                {
                    var uri = "";
                    // Here every platform other than Android takes the Apple Pay route. The park
                    // payment call uses the opposite default.
                    if (Device.RuntimePlatform == Device.Android)
                        uri = "Account/TopUp/GooglePay";
                    else
                        uri = "Account/TopUp/ApplePay";

                    // Example: on Android the post goes to Account/TopUp/GooglePay, and on iOS or
                    // any other platform to Account/TopUp/ApplePay.
                    var httpResult = await client.PostAsync(uri, JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        #endregion

        #region TRANSACTION_HISTORY

        public async Task<TransactionsResponse> Transactions_GetCustomerTransactions(TransactionHistoryRequest model)
        {
            var result = new TransactionsResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // The history filter travels in the posted model. The user token is added so the
            // server can tell whose transactions to read.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // A POST is used even though this only reads data, because the filter goes in
                    // the body and not in the path.
                    var httpResult = await client.PostAsync("History/Transactions/BetweenDates", JsonString(model));

                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<TransactionsResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> Transactions_SendTransactionStatement(TransactionStatementRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Asks the server to email a statement. The reply is only an RCResponse with
                    // no statement content.
                    var httpResult = await client.PostAsync("History/Transactions/EmailStatement", JsonString(model));

                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }

            return result;
        }
        #endregion

        #region MARKETING

        public async Task<RCResponse> PushNotification_SendTokenToServer(PushTokenRequest model)
        {
            var result = new RCResponse();

            // The push token is tied to the signed-in user, so the full check runs and an expired
            // session signs out here.
            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // The push token from the caller's model is posted together with the user
                    // reference set above.
                    var httpResult = await client.PostAsync("Manage/User/Account/Token/Add", JsonString(model));

                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }

            return result;
        }

        #endregion

        #region RESERVATIONS
        /// <summary>
        /// Gets the currency types for sending amounts to signed transaction
        /// </summary> 
        /// <returns>CurrencyTypesResponse</returns>

        public async Task<Shared.Models.Reservation.Response.CurrencyTypesResponse> Reservations_GetReservationCurrencyTypes()
        {
            var result = new Shared.Models.Reservation.Response.CurrencyTypesResponse();

            // Currency types are shared data, so an expired user session does not block or sign
            // out.
            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // Currency types come back in their own response. On failure only the status
                    // is filled.
                    var httpResult = await client.GetAsync("Reservation/CurrencyTypes");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<Shared.Models.Reservation.Response.CurrencyTypesResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }

        /// <summary> 
        /// get all the areas for this provider (car park) with coordinates, a list of coordinatse
        /// </summary>
        /// <returns>Returns AreaCoordinatesResponse response</returns>

        public async Task<AreaCoordinatesResponse> Reservation_GetAreaCoordinatesForProvider(int providerID)
        {
            var result = new AreaCoordinatesResponse();

            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // Example: providerID 12 gives the path Reservation/Areas/Coordinates/12. An
                    // integer turns into plain digits, so no escaping is needed.
                    var httpResult = await client.GetAsync("Reservation/Areas/Coordinates/" + providerID.ToString());
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<AreaCoordinatesResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary> 
        /// Retrieve the areadetails for a car park area (provider)
        /// </summary>
        /// <returns>Returns AreaDetailsResponse response</returns>

        public async Task<AreaDetailsResponse> Reservation_GetAreaDetailsForArea(int areaID)
        {
            var result = new AreaDetailsResponse();

            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The area ID becomes the last path segment, and the details are parsed as an
                    // AreaDetailsResponse.
                    var httpResult = await client.GetAsync("Reservation/Area/Details/" + areaID.ToString());
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<AreaDetailsResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary> 
        /// get products of user for an area
        /// </summary>
        /// <returns>Returns ProductsResponse</returns>

        public async Task<ProductsResponse> Reservation_GetProductsForArea(int areaID)
        {
            var result = new ProductsResponse();

            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // Products are listed by area ID under the management-only check, so no user
                    // token is involved.
                    var httpResult = await client.GetAsync("Reservation/Products/" + areaID.ToString());
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<ProductsResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Validates time and products end point of reservation /Products/Select
        /// </summary>
        /// <returns>Returns response object</returns>

        public async Task<ProductSelectionResponse> Reservation_ValidateProductSelection(List<CalraRa.Models.ProductSelection> model)
        {
            // The model is a bare list that is serialized as a JSON array, with no user reference
            // attached.
            var result = new ProductSelectionResponse();

            // Only the management token is checked. The selection carries no user data, so a
            // lapsed session does not block validation.
            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The list serializes as a JSON array, for example two selections give [
                    // {...}, {...} ], and an empty list gives [].
                    var httpResult = await client.PostAsync("Reservation/Products/Select", JsonString(model));

                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<ProductSelectionResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }

        /// <summary>
        /// reservation/completed/overwiew/{userReference}
        /// </summary>
        /// <returns>Returns CompletedReservationsResponse</returns>

        public async Task<CompletedReservationsResponse> Reservations_GetCompletedReservationsOverview()
        {
            var result = new CompletedReservationsResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // Completed reservations are keyed by the user token in the path.
                    var httpResult = await client.GetAsync("Reservation/Completed/Overview/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<CompletedReservationsResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }

        /// <summary> 
        /// Gets a list of areas for a car park
        /// </summary>
        /// <returns>Returns AreasResponse</returns>

        public async Task<AreasResponse> Reservation_GetAreasForProvider(int providerID)
        {
            var result = new AreasResponse();

            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The provider ID is formatted as digits and appended, so providerID 7 gives
                    // Reservation/Areas/7.
                    var httpResult = await client.GetAsync("Reservation/Areas/" + providerID.ToString());
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<AreasResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }


        /// <summary> 
        /// pay with a new card
        /// </summary>
        /// <returns>Returns ReservationPaymentNewCardResponse</returns>

        public async Task<ReservationPaymentNewCardResponse> Reservation_Payment_NewCard(ReservationPaymentNewCardRequest model)
        {
            var result = new ReservationPaymentNewCardResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // The reservation payment model gets the user reference at the top level, unlike the
            // park new-card request.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // The reply type carries the new-card payment details, and on failure only its
                    // status is set.
                    var httpResult = await client.PostAsync("Reservation/Products/Payment/NewCard", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<ReservationPaymentNewCardResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Pay with previously used stored card
        /// </summary>
        /// <returns>Returns  RCResponse</returns>

        public async Task<RCResponse> Reservation_Payment_StoredCard(ReservationPaymentStoredCardRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // A stored-card reservation payment returns a plain RCResponse, which is
                    // replaced whole on failure.
                    var httpResult = await client.PostAsync("Reservation/Products/Payment/StoredCard", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Paying a reservation from stored credit follows the same steps as the stored-card
        /// payment and differs only in its route.
        /// </summary>
        public async Task<RCResponse> Reservation_Payment_StoredCredit(ReservationPaymentStoredCreditRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Posted to the stored-credit payment route with the user reference set above.
                    var httpResult = await client.PostAsync("Reservation/Products/Payment/StoredCredit", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// This list depends on the account's credit, so it checks the user token and sends the
        /// user reference, unlike the public area lookups.
        /// </summary>
        public async Task<StoredCreditReservationAreasResponse> Reservation_StoredCreditAreaList(ReservationStoredCreditAreaListRequest model)
        {
            var result = new StoredCreditReservationAreasResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // A POST carries the user reference in the body, and the areas come back in a
                    // StoredCreditReservationAreasResponse.
                    var httpResult = await client.PostAsync("Reservation/Products/List/StoredCreditAreas", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<StoredCreditReservationAreasResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }

        /// <summary>
        /// reservation/Products/Confirm
        /// </summary>
        /// <returns>Returns ConfirmSelectionResponse</returns>

        public async Task<ConfirmSelectionResponse> Reservation_ConfirmProductSelection(ReservationConfirm model)
        {
            var result = new ConfirmSelectionResponse();

            // Confirmation checks only the management token. No user reference is added.
            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The confirmation model is posted as the caller built it. The reply is read
                    // as a ConfirmSelectionResponse.
                    var httpResult = await client.PostAsync("Reservation/Products/Confirm", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<ConfirmSelectionResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }

        #endregion

        #region TOLLING

        public async Task<TollTagsResponse> Tolling_GetUserTollTags()
        {
            var result = new TollTagsResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The toll tags are listed by user token in the path, under the User route
                    // prefix and not the Tolling one.
                    var httpResult = await client.GetAsync("User/TollTags/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<TollTagsResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> Tolling_UpdateTollTag(UpdateTollTagRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Tag details are changed with a PUT to User/Update/TollTagDetails, and a
                    // non-2xx reply replaces the whole result.
                    var httpResult = await client.PutAsync("User/Update/TollTagDetails", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<TollingVehicleTypesResponse> Tolling_GetVehicleTypes()
        {
            var result = new TollingVehicleTypesResponse();

            // Vehicle classes are the same for every user, so only the management token is
            // checked.
            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.GetAsync("Tolling/VehicleClasses");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<TollingVehicleTypesResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> Tolling_ActivateTollTag(ActivateTollTagRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Activation is a POST and not a PUT. The tag to activate comes from the
                    // caller's model.
                    var httpResult = await client.PostAsync("User/Activate/TollTag", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<OrderItemsResponse> Tolling_GetOrderItems()
        {
            var result = new OrderItemsResponse();

            // The catalogue of orderable items is shared data, so a lapsed session neither blocks
            // this call nor signs the user out.
            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.GetAsync("Account/Order/ItemsAvailable");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<OrderItemsResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }

            return result;
        }

        public async Task<RCResponse> Tolling_OrderItemPayment(OrderItemRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Items are paid from account credit on this route. The model carries the
                    // selection, and this method adds the user.
                    var httpResult = await client.PostAsync("Account/Order/Items/AccountCredit", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }

            return result;
        }

        public async Task<TollingAccountTypesResponse> Tolling_GetAccountTypes()
        {
            var result = new TollingAccountTypesResponse();

            // The account types are read without any user data, under the management-only check.
            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.GetAsync("User/TollTags/AccountTypes");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<TollingAccountTypesResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<TermsAndConditionsResponse> Tolling_GetTermsAndConditions()
        {
            var result = new TermsAndConditionsResponse();

            // Toll tag order terms are fetched under the same management-only check as the
            // registration terms above.
            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.GetAsync("User/TollTags/Order/TermsAndConditions");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<TermsAndConditionsResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// Pay for tag with new card
        /// </summary>
        public async Task<TopupNewCardResponse> Tolling_OrderTag_PayNewCard(OrderTollTagPayNewCardRequest model)
        {
            var result = new TopupNewCardResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Ordering a tag with a new card returns a TopupNewCardResponse, like the
                    // other new-card routes.
                    var httpResult = await client.PostAsync("User/TollTags/Order/NewCard", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<TopupNewCardResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> Tolling_OrderTag_PayStoredCard(OrderTollTagPayStoredCard model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Stored-card tag orders return a plain RCResponse. The user reference is at
                    // the top level of the model.
                    var httpResult = await client.PostAsync("User/TollTags/Order/StoredCard", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> Tolling_OrderTag_PayStoredCredit(OrderTollTagPayStoredCredit model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Same steps as the stored-card tag order, with only the route changed to
                    // stored credit.
                    var httpResult = await client.PostAsync("User/TollTags/Order/StoredCredit", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        #region OFF STREET
        public async Task<OffStreetLocationDataResponse> OffStreet_ParkingLocations()
        {
            var result = new OffStreetLocationDataResponse();

            // Location data does not depend on the user, so a lapsed session neither blocks it nor
            // signs the user out.
            if (!(await CheckAuthenticationTokensAreValid(false)).success)
            {
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    // Location information is read with no user data in the path and parsed as an
                    // OffStreetLocationDataResponse.
                    var httpResult = await client.GetAsync("OffStreetParking/Location/Information");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<OffStreetLocationDataResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }
        #endregion
        public async Task<RCResponse> Tolling_ReactivateAccessTag(Shared.Models.Tolling.TollingRequest.AccessTagRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
            {
                return result;
            }

            // The tag to reactivate comes from the caller's AccessTagRequest. This line ties it to
            // the signed-in account.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Reactivation is sent as a PUT, while adding a tag further down uses a POST
                    // with the same model type.
                    var httpResult = await client.PutAsync("User/AccessTag/Activate", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> Tolling_DeactivateAccessTag(Shared.Models.Tolling.TollingRequest.AccessTagRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
            {
                return result;
            }
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Deactivation uses the same model and verb as reactivation, and only the
                    // final path segment differs.
                    var httpResult = await client.PutAsync("User/AccessTag/Deactivate", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> Tolling_AddAccessTag(Shared.Models.Tolling.TollingRequest.AccessTagRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
            {
                return result;
            }
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Adding a tag is a POST to User/AccessTag/Add. The reply is an RCResponse
                    // that is replaced whole on failure.
                    var httpResult = await client.PostAsync("User/AccessTag/Add", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// User/AccessTag/List/{userReference}
        /// </summary>

        public async Task<AccessTagsListResponse> Tolling_AccessTagList()
        {
            var result = new AccessTagsListResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
            {
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    // The access tags are listed by user token in the path, and the reply is
                    // parsed as an AccessTagsListResponse.
                    var httpResult = await client.GetAsync("User/AccessTag/List/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<AccessTagsListResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<EVAssignedVehiclesResponse> Tolling_EV_GetAssignedVehicles()
        {
            var result = new EVAssignedVehiclesResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
            {
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    // The vehicles assigned to EV tags are keyed by the user token as the last
                    // path segment.
                    var httpResult = await client.GetAsync("User/TollTags/EV/AssignedVehicles/List/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<EVAssignedVehiclesResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<EVClassTypesResponse> Tolling_EV_Classes()
        {
            var result = new EVClassTypesResponse();

            // EV classes are shared reference data, so passing false skips the user token check
            // and any logout.
            if (!(await CheckAuthenticationTokensAreValid(false)).success)
            {
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.GetAsync("User/TollTags/EV/Class/List");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<EVClassTypesResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> Tolling_EV_Update(TollTagEVDeclarationRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
            {
                return result;
            }

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // The EV declaration is posted with the user reference added. The reply is a
                    // plain RCResponse.
                    var httpResult = await client.PostAsync("User/TollTags/EV/Update", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        #endregion

        #region VEHICLE_MANAGEMENT
        public async Task<AdditionalVehicleListResponse> AdditionalVehicle_List()
        {
            var result = new AdditionalVehicleListResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // Additional vehicles live under the Park/Friend routes, and this list is
                    // keyed by the user token in the path.
                    var httpResult = await client.GetAsync("Park/Friend/List/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<AdditionalVehicleListResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<AddVehicleResponse> AdditionalVehicle_Add(AddVehicleRequest model)
        {
            var result = new AddVehicleResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // The vehicle details come from the caller. Only the account reference is filled in
            // before posting.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Adding a vehicle returns an AddVehicleResponse. On a non-2xx reply only its
                    // status is set.
                    var httpResult = await client.PostAsync("Park/Friend/Add", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<AddVehicleResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> AdditionalVehicle_Edit(EditVehicleRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Editing is a PUT, and a non-2xx reply replaces the whole RCResponse with the
                    // failure response.
                    var httpResult = await client.PutAsync("Park/Friend/Edit", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> AdditionalVehicle_Remove(RemoveVehicleRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Removal is also a PUT, not an HTTP DELETE, with the vehicle named in the
                    // caller's model.
                    var httpResult = await client.PutAsync("Park/Friend/Remove", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<AdditionalVehicleParkedResponse> AdditionalVehicle_Parked_List()
        {
            var result = new AdditionalVehicleParkedResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // Lists which additional vehicles are parked, keyed by the user token in the
                    // path.
                    var httpResult = await client.GetAsync("Park/Friend/List/ParkedFriends/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<AdditionalVehicleParkedResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> AdditionalVehicle_Park_StoredCredit(ParkAdditionalVehicleRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // For the stored-credit park request the user reference is at the top level, while the
            // card variants below put it in details.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Posted to Park/Friend/StoredCredit, and the reply is replaced whole on a
                    // non-2xx status.
                    var httpResult = await client.PostAsync("Park/Friend/StoredCredit", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> AdditionalVehicle_Park_StoredCard(ParkAdditionalVehicleStoredCardRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // The user reference goes into details for this stored-card request. The stored-credit
            // request sets it at the top level.
            model.details.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.PostAsync("Park/Friend/StoredCard", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<TopupNewCardResponse> AdditionalVehicle_Park_NewCard(ParkAdditionalVehicleNewCardRequest model)
        {
            var result = new TopupNewCardResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // Like the stored-card variant, this writes into details, so a null details object
            // throws here, outside the try block.
            model.details.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // The new-card park for an additional vehicle returns the shared
                    // TopupNewCardResponse type.
                    var httpResult = await client.PostAsync("Park/Friend/NewCard", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<TopupNewCardResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }



        public async Task<RCResponse> Tolling_VehicleDetails_Confirm(Models.Tolling.TollingRequest.VehicleDetailsConfirmRequest model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            // Confirmation needs the signed-in user, so the full check runs and the user reference
            // is added.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Posted to the tolling confirm route. The reply is a plain RCResponse.
                    var httpResult = await client.PostAsync("Tolling/VehicleDetails/Confirm", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<VehicleDetailsIsConfirmedResponse> Tolling_VehicleDetails_IsConfirmed(Models.Tolling.TollingRequest.VehicleDetailsConfirmRequest model)
        {
            var result = new VehicleDetailsIsConfirmedResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Uses the same request model as the confirm call, but reads the answer as a
                    // VehicleDetailsIsConfirmedResponse.
                    var httpResult = await client.PostAsync("Tolling/VehicleDetails/IsConfirmed", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<VehicleDetailsIsConfirmedResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<VehicleDescriptionResponse> Tolling_VehicleDetails_VehicleInformation(string vehicleRegistration)
        {
            var result = new VehicleDescriptionResponse();

            // A registration lookup carries no user data, so only the management token is checked.
            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The registration goes straight into the path unescaped.
                    var httpResult = await client.GetAsync("Tolling/VehicleDetails/" + vehicleRegistration);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<VehicleDescriptionResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }
        #endregion

        #region ANNOUNCEMENTS

        public async Task<Shared.Models.Announcements.Response.AnnouncementListResponse> Announcements_GetAnnouncements()
        {
            var result = new Shared.Models.Announcements.Response.AnnouncementListResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // Announcements are per user, so the list is keyed by the user token in the
                    // path.
                    var httpResult = await client.GetAsync("Announcement/List/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<Shared.Models.Announcements.Response.AnnouncementListResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<RCResponse> Announcements_Opened(AnnouncementOpened model)
        {
            var result = new RCResponse();

            if (!(await CheckAuthenticationTokensAreValid()).success)
                return result;

            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // Marks an announcement as opened for the signed-in user. The announcement is
                    // named in the caller's model.
                    var httpResult = await client.PostAsync("Announcement/Opened", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<Shared.Models.AppClosure.Response.AppClosureNotificationResponse> Announcements_GetAppClosureContent()
        {
            var result = new Shared.Models.AppClosure.Response.AppClosureNotificationResponse();

            if (!(await CheckAuthenticationTokensAreValid(false)).success)
                return result;

            try
            {
                using (var client = Client())
                {
                    // The closure notice uses the plural Announcements/ prefix, unlike the
                    // singular Announcement/ routes above. Each route is sent as written.
                    var httpResult = await client.GetAsync("Announcements/AppClosure");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<Shared.Models.AppClosure.Response.AppClosureNotificationResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        #endregion

        #region HUB_PARKING
        #region MERCHANT
        public async Task<HubMerchantListResponse> Merchant_List_All()
        {
            var result = new HubMerchantListResponse();

            // Hub calls check only the management token and pass its status back on failure. They
            // never sign the user out.
            var managementTokenClass = await CheckManagementTokenExpiry();
            if (!managementTokenClass.status.success)
            {
                // The whole management status is copied, success flag included, so the caller can
                // show the reason and nobody is signed out.
                result.status = managementTokenClass.status;
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.GetAsync("HubParking/Merchant/List/All");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubMerchantListResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        #endregion

        #region ZONE
        public async Task<HubZoneListAllResponse> Zone_List_All()
        {
            var result = new HubZoneListAllResponse();

            // Zones for all merchants come from the hub route, with the same management-only gate
            // as the merchant list.
            var managementTokenClass = await CheckManagementTokenExpiry();
            if (!managementTokenClass.status.success)
            {
                result.status = managementTokenClass.status;
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.GetAsync("HubParking/Zone/List/All");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubZoneListAllResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<HubZoneListAllResponse> Zone_List_MerchantID(int merchantID)
        {
            var result = new HubZoneListAllResponse();

            var managementTokenClass = await CheckManagementTokenExpiry();
            if (!managementTokenClass.status.success)
            {
                result.status = managementTokenClass.status;
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    // Example: merchantID 5 gives HubParking/Zone/List/5. The reply type is the
                    // same as for the unfiltered zone list.
                    var httpResult = await client.GetAsync("HubParking/Zone/List/" + merchantID.ToString());
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubZoneListAllResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<HubZoneDetailResponse> Zone_Details_All()
        {
            var result = new HubZoneDetailResponse();

            var managementTokenClass = await CheckManagementTokenExpiry();
            if (!managementTokenClass.status.success)
            {
                result.status = managementTokenClass.status;
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    // All zone details are read in one call and parsed as a HubZoneDetailResponse.
                    var httpResult = await client.GetAsync("HubParking/Zone/Details/All");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubZoneDetailResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<HubZoneDetailResponse> Zone_Details_Merchant(int merchantID)
        {
            var result = new HubZoneDetailResponse();

            var managementTokenClass = await CheckManagementTokenExpiry();
            if (!managementTokenClass.status.success)
            {
                result.status = managementTokenClass.status;
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    // Same response type as the full detail list, filtered by merchant through the
                    // ForMerchant path segment.
                    var httpResult = await client.GetAsync("HubParking/Zone/Details/ForMerchant/" + merchantID.ToString());
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubZoneDetailResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<HubZoneDetailResponse> Zone_Details_Zone(int zoneID)
        {
            var result = new HubZoneDetailResponse();

            var managementTokenClass = await CheckManagementTokenExpiry();
            if (!managementTokenClass.status.success)
            {
                result.status = managementTokenClass.status;
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    // Same response type again, filtered to one zone through the ForZone path
                    // segment.
                    var httpResult = await client.GetAsync("HubParking/Zone/Details/ForZone/" + zoneID.ToString());
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubZoneDetailResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        #endregion

        #region DEFINITION

        public async Task<HubCurrencyListResponse> Currency_Definition_List()
        {
            var result = new HubCurrencyListResponse();

            // Currency definitions for the hub are gated only by the management token. A failure
            // returns its status unchanged.
            var managementTokenClass = await CheckManagementTokenExpiry();
            if (!managementTokenClass.status.success)
            {
                result.status = managementTokenClass.status;
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.GetAsync("HubParking/Definition/Currency/List");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubCurrencyListResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<HubTimeUnitListResponse> TimeUnit_Definition_List()
        {
            var result = new HubTimeUnitListResponse();

            // Time unit definitions follow the same management-only gate as the currency list.
            var managementTokenClass = await CheckManagementTokenExpiry();
            if (!managementTokenClass.status.success)
            {
                result.status = managementTokenClass.status;
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.GetAsync("HubParking/Definition/TimeUnit/List");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubTimeUnitListResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        /// <summary>
        /// No token check here. It relies on whatever management token is already stored.
        /// </summary>
        public async Task<HubZoneTypeListResponse> ZoneType_Definition_List()
        {
            var result = new HubZoneTypeListResponse();

            try
            {
                using (var client = Client())
                {
                    // Client() reads the stored management token as is, so after Logout has
                    // cleared it this request goes out with no auth headers.
                    var httpResult = await client.GetAsync("HubParking/Definition/ZoneType/List");
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubZoneTypeListResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        #endregion

        #region PARKING
        public async Task<HubParkingPriceResponse> Parking_Event_Price(HubParkingPriceRequest model)
        {
            var result = new HubParkingPriceResponse();

            var managementTokenClass = await CheckManagementTokenExpiry();
            if (!managementTokenClass.status.success)
            {
                result.status = managementTokenClass.status;
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    // The price request is posted under the management token alone. No user
                    // reference is added.
                    var httpResult = await client.PostAsync("HubParking/Event/Price/Duration", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubParkingPriceResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<HubParkEventCompleteResponse> Parking_Event_Complete(HubParkEventCompleteRequest model)
        {
            var result = new HubParkEventCompleteResponse();

            var managementTokenClass = await CheckManagementTokenExpiry();
            if (!managementTokenClass.status.success)
            {
                result.status = managementTokenClass.status;
                return result;
            }
            
            try
            {
                using (var client = Client())
                {
                    // Completing a hub event needs no user token. Only the management token gates
                    // it, and no user reference is set.
                    var httpResult = await client.PostAsync("HubParking/Event/Complete", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubParkEventCompleteResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<HubParkEventCompleteResponse> Parking_Event_Complete_StoredCredit(ParkHubStoredCreditRequest model) 
        {
            var result = new HubParkEventCompleteResponse();

            // Hub payment needs a user token too. The check's status is copied into the response
            // so the caller sees the reason.
            var authcheckResult = await CheckAuthenticationTokensAreValid();
            if (!authcheckResult.success)
            {
                result.status = authcheckResult;
                return result;
            }

            // Unlike Parking_Event_Complete, this payment variant ties the event to the signed-in
            // account through userReference.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    // The stored-credit payment goes to the HubParkingPayment route, and its reply
                    // uses the same type as a completed event.
                    var httpResult = await client.PostAsync("HubParkingPayment/Stored/Credit", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubParkEventCompleteResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<HubTransactionResponse> Hub_Transaction(HubTransactionRequest model)
        {
            var result = new HubTransactionResponse();

            var authcheckResult = await CheckAuthenticationTokensAreValid();
            if (!authcheckResult.success)
            {
                result.status = authcheckResult;
                return result;
            }

            // The transaction query is posted with the user reference set. The reply lists
            // transactions in a HubTransactionResponse.
            model.userReference = Settings.UserAuthenticationToken;

            try
            {
                using (var client = Client())
                {
                    var httpResult = await client.PostAsync("HubTransaction/All", JsonString(model));
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubTransactionResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        public async Task<HubTransactionResponse> Hub_Parking_Status()
        {
            var result = new HubTransactionResponse();

            // A failed check both signs the user out and returns the failure status to the caller.
            var authcheckResult = await CheckAuthenticationTokensAreValid();
            if (!authcheckResult.success)
            {
                result.status = authcheckResult;
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    // Parking/Status is read with the user token in the path, and the reply is
                    // parsed as a HubTransactionResponse.
                    var httpResult = await client.GetAsync("Parking/Status/" + Settings.UserAuthenticationToken);
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<HubTransactionResponse>(await httpResult.Content.ReadAsStringAsync());

                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }

        #endregion

        #region POLYGON

        public async Task<PolygonZoneSettingsResponse> Polgon_Zone_Settings(int hubZoneID)
        {
            var result = new PolygonZoneSettingsResponse();

            var managementTokenClass = await CheckManagementTokenExpiry();
            if (!managementTokenClass.status.success)
            {
                result.status = managementTokenClass.status;
                return result;
            }

            try
            {
                using (var client = Client())
                {
                    // Example: hubZoneID 9 gives HubParking/Polygon/Settings/9. On failure only
                    // the status of the settings response is set.
                    var httpResult = await client.GetAsync("HubParking/Polygon/Settings/" + hubZoneID.ToString());
                    if (httpResult.IsSuccessStatusCode)
                    {
                        result = JsonConvert.DeserializeObject<PolygonZoneSettingsResponse>(await httpResult.Content.ReadAsStringAsync());
                    }
                    else
                    {
                        result.status = FailedToConnectRCResponse(httpResult.StatusCode);
                    }
                }
            }
            catch (Exception ex)
            {
                result.status = ExceptionFailureResponse(ex);
            }
            return result;
        }
        #endregion

        #endregion

        /// <summary>
        /// Test function to check current alive api is working and correct
        /// </summary>
        /// <returns>If nothing then fails </returns>
        public async Task Api_CheckIsAlive()
        {
            // Any outcome other than a success body from the service leaves this response as
            // constructed, and the finally block then switches servers.
            var rcResponse = new RCResponse();
            // Stays empty if Client() throws before the address is read. SwapApiAddress then
            // treats it as "not the primary" and points back at the primary.
            string currentBaseAddress = "";

            try
            {
                using (var client = Client())
                {
                    // The address is read before the request so the swap knows which server just
                    // failed, even if the request itself throws.
                    currentBaseAddress = client.BaseAddress.ToString();
                    // The alive check goes through Client(), so it carries whatever auth headers
                    // are stored. No token check runs first.
                    var httpResult = await client.GetAsync("Account/Status/IsAlive");
                    if (httpResult.IsSuccessStatusCode)
                        rcResponse = JsonConvert.DeserializeObject<RCResponse>(await httpResult.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed. This method reports nothing to its caller,
                // and its only effect is on Settings.APIAddress.
                Crashes.TrackError(ex);
            }
            finally
            {
                // Runs on non-2xx, on an exception and on a body whose success flag is false. Each
                // failed check toggles between the two addresses.
                if (!rcResponse.success)
                    SwapApiAddress(currentBaseAddress);
            }


        }

        /// <summary>
        /// Checks the current api has an address set and swaps depending on it.
        /// </summary>
        public void SwapApiAddress(string currentBaseAddress)
        {
            // if connection error then swap
            if (currentBaseAddress.ToLowerInvariant().Equals(Settings.primaryAPIAddress.ToLowerInvariant()))
                Settings.APIAddress = Settings.secondaryAPIAddress;
            else
                Settings.APIAddress = Settings.primaryAPIAddress;
        }

        #region AUTHENTICATION_TOKEN_PROCESS

        /// <summary>
        /// Decrypt username
        /// </summary>
        string DecryptUsername()
        {
            // Decrypt using the API ID. This should be the same except when sent to the server
            return Helpers.DataSecs.DecryptString(_u, Helpers.DataSecs.ToSecureString(_aID));
            
        }
        /// <summary>
        /// Decrypt password
        /// </summary>
        string DecryptPassword()
        {
            // Decrypt using the API ID. This should be the same except when sent to the server
            return Helpers.DataSecs.DecryptString(_p, Helpers.DataSecs.ToSecureString(_aID));
            
        }
         
        /// <summary>
        /// Checks the authentication tokens are valid
        /// </summary>
        public async Task<RCResponse> CheckAuthenticationTokensAreValid(bool checkUserTokenExpiry = true) 
        { 
            // Management token first, then user token. The user-token reissue needs a valid
            // management token, so swapping these steps would send reissue requests with a stale
            // or empty management token.
            var response = new RCResponse();

            
            // This runs even when checkUserTokenExpiry is false, so every caller refreshes an
            // expired management token before its own request.
            var managementTokenClass = await CheckManagementTokenExpiry();
            // If the management token cannot be obtained, its status is returned as is, the user
            // token is not looked at, and there is no logout.
            response = managementTokenClass.status;

            // A failed management status skips the user token entirely. Logout is only reached
            // through the user branch.
            if (managementTokenClass.status.success)
            {
                // Callers pass false for data that does not depend on the signed-in user (cities,
                // zones, rates, vehicle classes and so on). Then only the management token is
                // checked, and a user token that has expired or was never issued neither fails the
                // call nor signs anyone out.
                if (checkUserTokenExpiry)//some request method calls should not logout everyone, they will always return a blank result
                {
                    // The current management token is passed in because a reissue request must
                    // carry it alongside the user's reissue key.
                    response = CheckUserTokenExpiry(managementTokenClass.token).status;
                    // Reset all user settings
                    if (!response.success)
                        Logout();
                }
            }
            // The result is the management status when only that was checked, and the user token
            // status otherwise. If the user check failed, Settings were cleared before this
            // returns.
            return response;
        }

        /// <summary>
        /// Requests and sets a new management token if api/user/password/current timedate is valid
        /// </summary>
        async Task<ManagementTokenResponse> GetNewManagementAccessToken()
        {
            // Builds a fresh management token request. The plain text is "username|password|UTC
            // timestamp" and it is encrypted with the username as key. The server gets the access
            // ID in the clear next to it, so the client ID and the credentials stay separate.
            var managementTokenClass = new ManagementTokenResponse();

            // Separator between the three fields of the plain text. The timestamp itself contains
            // "/", ":" and a space but no "|".
            var combine = "|";
            // Uses UTC so the timestamp inside the credentials means the same thing whatever the
            // device's time zone. The format comes from ConvertDateYMDhhmmss below.
            var dnow = ConvertDateYMDhhmmss(DateTime.UtcNow);

            // Encrypt using the username and always use the current API id
            var passwordClear = DecryptUsername() + combine + DecryptPassword() + combine + dnow;
            // The encryption key is the decrypted username, not the access ID. DecryptUsername is
            // called twice, so both calls must give the same value.
            var passwordSecure = Helpers.DataSecs.ToSecureString(DecryptUsername());
            // Example: user name "u1" and password "p1" give the plain text "u1|p1|" followed by
            // the timestamp, which is then encrypted with "u1" as key.
            var passwordEncrypt = Helpers.DataSecs.EncryptString(passwordClear, passwordSecure);

            // A new request object is built on every refresh, so no earlier credentials or
            // timestamp are reused.
            var managementTokenRequest = new ManagementTokenRequest();
            // The access ID goes unencrypted. The server needs it to know which platform's
            // credentials to expect.
            managementTokenRequest.authID = _aID;
            // Only the ciphertext goes in credentials. Reading it back needs the same user name as
            // key, which EncryptString received above.
            managementTokenRequest.credentials = passwordEncrypt;
            // Management_Token_Login never throws. Failures come back as a status, so the check
            // below is the only gate.
            managementTokenClass = await Management_Token_Login(managementTokenRequest);

            // Success, associate the new udpated details
            if (managementTokenClass.status.success)
            {
                // Only a successful response is stored. A failed attempt therefore leaves any
                // earlier stored token in place instead of overwriting it with an error response.
                Settings.ManagementTokenClass = JsonConvert.SerializeObject(managementTokenClass);                
            }
            // Returned whether or not it succeeded, so CheckManagementTokenExpiry and its callers
            // see the failure status that Management_Token_Login produced.
            return managementTokenClass;
        }

        # region DESERIALIZING_AND_EXPIRY_CHECKING
        /// <summary>
        /// Returns a new default instance when nothing is stored yet. Callers then see that
        /// instance's status and treat it as "no valid user token".
        /// </summary>
        ManagementUserTokenResponse DeserializeAndReturnUserTokenClass()
        {
            // The default instance is returned when the setting is empty, so callers never get
            // null from an empty setting.
            var managementUserTokenResponse = new ManagementUserTokenResponse();
            var managementUserTokenSetting = Settings.ManagementUserTokenClass;
            if (!string.IsNullOrEmpty(managementUserTokenSetting))
            {
                // Text that does not parse as JSON throws here. The callers run this inside their
                // try blocks, so the error ends up as a status message.
                managementUserTokenResponse = JsonConvert.DeserializeObject<ManagementUserTokenResponse>(managementUserTokenSetting);
            }
            return managementUserTokenResponse;
        }
        /// <summary>
        /// Same pattern for the management token. An empty setting, as left by Logout, produces a
        /// default instance and forces a new login on the next expiry check.
        /// </summary>
        ManagementTokenResponse DeserializeAndReturnManagementTokenClass()
        {
            // Client() calls this on every request, so the stored JSON is parsed once per call and
            // not cached in memory.
            var managementTokenResponse = new ManagementTokenResponse();
            var managementTokenSetting = Settings.ManagementTokenClass;
            if (!string.IsNullOrEmpty(managementTokenSetting))
            {
                // Parsed the same way as the user token response. Malformed JSON throws and is
                // handled by whichever try block surrounds the caller.
                managementTokenResponse = JsonConvert.DeserializeObject<ManagementTokenResponse>(managementTokenSetting);
            }
            return managementTokenResponse;

        }
        /// <summary>
        /// Checks current management token has not expired, and gets a new one if it has.
        /// </summary>
        public async Task<ManagementTokenResponse> CheckManagementTokenExpiry()
        {
            // The stored token is reused until its expiry passes. A new one is requested when the
            // stored status is not success or when the expiry time is in the past.
            var managementTokenClass = new ManagementTokenResponse();
            // expiryDate is converted with ToUniversalTime before the compare. A value without
            // time zone information is treated as local time, so on a UTC+1 device an unzoned
            // 10:00 counts as 09:00 UTC.
            try
            {
                 // Client() reads this same stored value, so a refresh here is what the next
                 // Client() call will send in its headers.
                 managementTokenClass = DeserializeAndReturnManagementTokenClass();

                // A stored response whose status is not success, including the default one, always
                // leads to a new login attempt rather than being reused.
                if (managementTokenClass.status.success)
                {
                    // check for token expiry
                    if (managementTokenClass.expiryDate.ToUniversalTime() < DateTime.UtcNow)
                        managementTokenClass = await GetNewManagementAccessToken();
                }
                else
                    managementTokenClass = await GetNewManagementAccessToken();
            }
            catch (Exception ex)
            {
                // On an exception, only the message is overwritten. Any success flag already on
                // the object stays as it was, so callers still read status.success as set before
                // the throw.
                managementTokenClass.status.response = ex.Message;
            }

            // When the stored token is still valid, this is the stored object unchanged and no
            // request is made.
            return managementTokenClass;
        }

        /// <summary>
        /// Checks current management user token has not expired, and gets a new one if it has.
        /// </summary>
        public ManagementUserTokenResponse CheckUserTokenExpiry(string managementToken)
        {
            // Unlike the management token, the user token is only ever reissued here, never
            // created. With no stored user token there is nothing to reissue, and the stored
            // status is returned as is.
            var managementTokenClass = new ManagementUserTokenResponse();
            // Called synchronously from CheckAuthenticationTokensAreValid, so any reissue request
            // blocks that async method until it finishes.
            try
            {
                // Read from Settings.ManagementUserTokenClass, which this method writes back only
                // after a successful reissue.
                managementTokenClass = DeserializeAndReturnUserTokenClass();

                // Reissue runs only when the stored token was successful and has expired. An
                // unexpired token is returned without any network call.
                if (managementTokenClass.status.success)
                {
                    // check for token expiry
                    if (managementTokenClass.expiryDate.ToUniversalTime() < DateTime.UtcNow)
                    {
                        // The reissue request carries the old token and its reissue key. Both come
                        // from the stored response, so that response must have been saved whole at
                        // login or at the last reissue.
                        ReIssueTokenRequest model = new ReIssueTokenRequest();
                        // The management token comes from the caller and has just been refreshed
                        // by CheckManagementTokenExpiry.
                        model.managementToken = managementToken;
                        model.reissueKey = managementTokenClass.reIssueKey;
                        model.token = managementTokenClass.token;
                        // A synchronous call. This method is not async, so Customer_Reissue_Token
                        // blocks on its HTTP request.
                        managementTokenClass = Customer_Reissue_Token(model);
                        // On a failed reissue the stored token is left as it was. The failed
                        // status goes back to CheckAuthenticationTokensAreValid, which then calls
                        // Logout.
                        if (managementTokenClass.status.success)
                        {
                            // The whole response is saved so the next expiry check has the new
                            // expiry date and reissue key.
                            Settings.ManagementUserTokenClass = JsonConvert.SerializeObject(managementTokenClass);

                            // UserAuthenticationToken is updated too, because almost every request
                            // puts it in the URL path or in userReference. Keeping the two in step
                            // is required.
                            Settings.UserAuthenticationToken = managementTokenClass.token;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                managementTokenClass.status.response = ex.Message;
            }
            // Either the stored response (unexpired, or never successful), the reissue reply, or
            // the stored object with an exception message in its status.
            return managementTokenClass;
        }
        #endregion
        #endregion

        #region HELPERS
        /// <summary>
        /// Converts an object to a JSON string content for use with sending over a rest request

        /// </summary>
        StringContent JsonString(Object obj)
        {
            // Every body is UTF-8 JSON with an explicit content type, whatever object is passed,
            // including a bare string.
            return new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Returns a response for a fail to connect (when we get a http status result from this service)

        /// </summary>
        RCResponse FailedToConnectRCResponse(HttpStatusCode code)
        {
            // Each non-2xx reply is logged to analytics with its status code name before being
            // turned into a response.
            var eventData = new Dictionary<string, string>();
            // HttpStatusCode.ToString gives the member name, so 404 gives "NotFound" and 503 gives
            // "ServiceUnavailable". A code with no named member gives its number.
            eventData.Add("Code", code.ToString());
            // The event name is sent exactly as written, trailing space included, so analytics
            // groups these events under that string.
            Analytics.TrackEvent("Bad HttpResultCode ", eventData);
            // Code -1 marks a client-side failure. The message includes the status name, for
            // example "sorry an unexpected error occurred - NotFound".
            return new RCResponse(-1, "sorry an unexpected error occurred - " + code.ToString());
        }

        /// Returns a response for an exception (and submits it to the log abstract)

        RCResponse ExceptionFailureResponse(Exception ex)
        {
            // The exception is logged to crash reporting, and its message is shown to the user
            // after a fixed prefix.
            Crashes.TrackError(ex);
            // The user sees the raw exception text after the prefix. A failed parse, for example,
            // shows the serializer's own message.
            return new RCResponse(-1, "An error has occurred - " + ex.Message);
        }

        /// <summary>
        /// Clears the user token and both stored token responses. The next call after this has to
        /// log in to management again, and the user has to sign in again.
        /// </summary>
        public void Logout()
        {
            // Clean the user authentication token, which will force them to login
            // This happens when the token has expired
            Settings.UserAuthenticationToken = "";
            // An empty string makes DeserializeAndReturnManagementTokenClass return a default
            // instance, so Client() sends no auth headers until a new management login succeeds.
            Settings.ManagementTokenClass = "";
            // With this cleared, CheckUserTokenExpiry finds no successful stored token and never
            // tries to reissue.
            Settings.ManagementUserTokenClass = "";

            // Called from async request paths that may not be on the UI thread, so the page change
            // is marshalled to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Navigate to start of application
                Application.Current.MainPage = new CustomNavigationPage(new LoginPage());
            });
        }

        /// <summary>
        /// Null device fields become empty strings, so the JSON always has every key.
        /// </summary>
        public string CollectDeviceData()
        {
            // DeviceInfo and AppInfo come from Xamarin.Essentials. The platform, idiom and device
            // type values are turned into their text names with ToString.
            var deviceInfo = new DeviceInformation()
            {
                device = DeviceInfo.Model ?? "",
                manufacturer = DeviceInfo.Manufacturer ?? "",
                deviceName = DeviceInfo.Name ?? "",
                platform = DeviceInfo.Platform.ToString() ?? "",
                idiom = DeviceInfo.Idiom.ToString() ?? "",
                deviceType = DeviceInfo.DeviceType.ToString() ?? "",
                version = DeviceInfo.VersionString ?? "",
                appVersion = AppInfo.Version.ToString() ?? ""
            };

            // The resulting JSON is what Customer_Token_Login encrypts into the password field.
            return JsonConvert.SerializeObject(deviceInfo);

        }

        #endregion

        #region CONVERSIONS_AND_PADDING  

        /// <summary>
        /// Produces "yyyy/MM/dd HH:mm:ss". For example, hour 7, minute 5 and second 9 give
        /// "07:05:09". The year is not padded, and the caller passes UTC.
        /// </summary>
        string ConvertDateYMDhhmmss(DateTime dateIn)
        {
            // Each part goes through int to string, ToInt and PadZero. For example Month 3 becomes
            // "3", then 3, then "03", so the round trip only re-parses digits.
            return dateIn.Year.ToString() + '/' + //YYYY 
                  PadZero(ToInt(dateIn.Month.ToString())) + '/' + //MM
                  PadZero(ToInt(dateIn.Day.ToString())) + ' ' + //DD
                  PadZero(ToInt(dateIn.Hour.ToString())) + ':' + //HH
                  PadZero(ToInt(dateIn.Minute.ToString())) + ':' + //MM
                  PadZero(ToInt(dateIn.Second.ToString())); //SS
        }


        /// <summary>
        /// Accepts "" as 0 and "true"/"false" as 1/0. Any other non-numeric text throws a
        /// FormatException.
        /// </summary>
        int ToInt(string s)
        {
            // An empty string is mapped to zero before parsing, so "" gives 0 instead of throwing.
            if (s == "")
                s = "0";
            else
            {
                // The comparison is case-insensitive through ToLower, so "True" and "FALSE" map to
                // 1 and 0 as well.
                if (s.ToLower() == "true")
                    s = "1";
                else if (s.ToLower() == "false")
                    s = "0";
            }
            // Convert.ToInt32 parses with the current culture and throws OverflowException beyond
            // the Int32 range. The digit strings from ConvertDateYMDhhmmss never reach either
            // case.
            return Convert.ToInt32(s);
        }

        /// <summary>
        /// Pads only one-digit values, so 7 becomes "07" and 12 stays "12". Negative values would
        /// keep their sign and also get a "0" in front.
        /// </summary>
        string PadZero(int i)
        {
            // Zero and any value below ten get the "0" prefix, so 0 gives "00" and 9 gives "09".
            if (i < 10)
                return "0" + i.ToString();
            else
                return i.ToString();
        }

        #endregion
    }
}
