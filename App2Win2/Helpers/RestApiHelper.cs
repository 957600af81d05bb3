/*
 * Wraps the backend calls. Each method appends values to a Constants endpoint, sends it through
 * MakeRequest on one shared HttpClient, and gets back a RestApiResults subclass deserialized from
 * the JSON body. Customer calls read the phone and registration code from A2WSettings, and shopper
 * calls read the stored token, so those values must be saved first. A response carrying an
 * Authorization header replaces the stored shopper token. Errored builds a failed result carrying
 * the message and the requested URL.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;
using App2Win_2.Interfaces;

namespace App2Win_2.Helpers
{
    /// <summary>
    /// Every backend call is an HTTP GET but the shopper login, a POST of a form. Each method builds
    /// its URL and MakeRequest turns request failures into a result with Success false.
    /// </summary>
    public class RestApiHelper
    {
        private HttpClient client;
        IDebugLogger logger;
        /// <summary>
        /// Sets a 256000-byte response buffer and a 20-second timeout. The logger comes from
        /// DependencyService, so each platform has to register an IDebugLogger.
        /// </summary>
        public RestApiHelper()
        {
            client = new HttpClient();
            client.MaxResponseContentBufferSize = 256000;
            client.Timeout = new TimeSpan(0, 0, 20);
            logger = DependencyService.Get<IDebugLogger>();
        }

        internal async Task<ShopperLoginApiResult> ShopperLogin(string username, string password)
        {
            // The credentials travel in the form body, percent-escaped, and never in the URL.
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "username", username }, { "password", password } });
            // Passing the form makes MakeRequest send a POST instead of a GET.
            return await this.MakeRequest<ShopperLoginApiResult>(Constants.API_SHOPPER_LOGIN, form);
        }

        internal async Task<ShopperLoggedInApiResult> ShopperIsLoggedIn()
        {
            // The token is appended as it is; a null token gives an empty token parameter.
            var url = Constants.API_SHOPPER_CHECK_AUTH + "?token=" + A2WSettings.ShopperGetToken();
            return await this.MakeRequest<ShopperLoggedInApiResult>(url);
        }

        internal async Task<ShopperConsumeCouponApiResult> ShopperConsumeCoupon(string ErogationCode)
        {
            // The path is the endpoint followed directly by the erogation code, then the token
            // query.
            var url = Constants.API_SHOPPER_CONSUME + ErogationCode + "?token=" + A2WSettings.ShopperGetToken();
            return await this.MakeRequest<ShopperConsumeCouponApiResult>(url);
        }

        internal async Task<RequestLogoByPositionResult> RequestLogoByPosition(double Latitude, double Longitude)
        {
            // InvariantCulture keeps a dot as the decimal separator on any device locale, so 45.5
            // is sent as 45.5 and never as 45,5.
            var url = Constants.API_GET_LOGO_BY_POSITION + "?latitude=" + Latitude.ToString(CultureInfo.InvariantCulture) + "&longitude=" + Longitude.ToString(CultureInfo.InvariantCulture);
            return await this.MakeRequest<RequestLogoByPositionResult>(url);
        }


        internal async Task<ExtractionListApiResult> ShopperGetExtractions()
        {
            var url = Constants.API_SHOPPER_GET_EXTRACTIONS + "?token=" + A2WSettings.ShopperGetToken();
            return await this.MakeRequest<ExtractionListApiResult>(url);
        }

        internal async Task<ExtractionListApiResult> GetWonExtractions()
        {
            // The path is the endpoint, the phone, a slash and the registration code, both values
            // read from settings.
            var url = Constants.API_GET_WON_EXTRACTIONS + A2WSettings.GetPhone() + "/" + A2WSettings.GetRegistrationCode();
            return await this.MakeRequest<ExtractionListApiResult>(url);
        }

        internal async Task<FextrListApiResult> GetFextrList()
        {
            var url = Constants.API_GET_FINAL_EXTRACTIONS + A2WSettings.GetPhone() + "/" + A2WSettings.GetRegistrationCode();
            return await this.MakeRequest<FextrListApiResult>(url);
        }


        internal async Task<AskRegistrationCodeApiResult> AskRegistrationCode(string phoneNumber)
        {
            // Uses the same endpoint as RegisterDevice, with only the phone appended.
            var url = Constants.API_REGISTER_DEVICE + phoneNumber;
            return await this.MakeRequest<AskRegistrationCodeApiResult>(url);
        }


        internal async Task<RegisterDeviceApiResult> RegisterDevice(string phoneNumber, string validationCode, string registrationCode)
        {
            // Appends the phone, validation code and registration code as three path segments.
            var url = Constants.API_REGISTER_DEVICE + phoneNumber + "/" + validationCode + "/" + registrationCode;
            return await this.MakeRequest<RegisterDeviceApiResult>(url);
        }

        internal async Task<RegisterPersonApiResult> RegisterPerson(string FirstName, string LastName, string BirthDate, string Email)
        {
            // Only the query values are escaped. A first name of Anna Maria is sent as
            // Anna%20Maria, and a null value is sent as an empty one.
            var url = Constants.API_REGISTER_PERSON + A2WSettings.GetPhone() + "/" + A2WSettings.GetRegistrationCode() + "?firstname=" + EscapeQueryValue(FirstName) + "&lastname=" + EscapeQueryValue(LastName) + "&birthdate=" + EscapeQueryValue(BirthDate) + "&email=" + EscapeQueryValue(Email) ;
            return await this.MakeRequest<RegisterPersonApiResult>(url);
        }


        internal async Task<RequestExtractionApiResult> RequestExtraction(string QrcodeUrl)
        {
            // Accepts only a QR URL of the expected form whose final s value is all digits; group
            // 1 captures those digits as the shop code.
            var match = Regex.Match(QrcodeUrl, @"^http:\/\/coupons\.example.*?\?s=(\d+)$");
            if (match.Success)
            {
                string shopCode = match.Groups[1].Value;
                string url = Constants.API_COMPUTE_EXTRACTION + A2WSettings.GetPhone() + "/" + A2WSettings.GetRegistrationCode() + "/" + shopCode ;

                return await this.MakeRequest<RequestExtractionApiResult>(url);
            }
            else
            {
                // A mismatch makes no network call, and the result carries the scanned text as
                // OriginalUri.
                this.logger.Error("qrcode invalid " + QrcodeUrl);
                return RestApiResults.Errored<RequestExtractionApiResult>("URL non valido", QrcodeUrl);
            }
        }

        /// <summary>
        /// Percent-escapes a query value and maps null to an empty string.
        /// </summary>
        private static string EscapeQueryValue(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }

        /// <summary>
        /// T must derive from RestApiResults and have a public parameterless constructor, because
        /// Errored creates it through Activator.
        /// </summary>
        private async Task<T> MakeRequest<T>(string url, HttpContent form = null) where T : RestApiResults
        {
            this.logger.Info("MakeRequest " + typeof(T).Name);
            // The Uri is built before the try, so a malformed URL throws to the caller instead of
            // becoming an errored result.
            var uri = new Uri(url);

            try
            {
                // A form selects POST, otherwise GET. A 20-second timeout surfaces as an
                // exception, which the catch below handles.
                var response = form == null ? await client.GetAsync(uri) : await client.PostAsync(uri, form);
                // Runs before the status check, so a token sent with an error response is stored
                // too.
                this.CheckRefreshToken(response);


                if (!response.IsSuccessStatusCode)
                {
                    this.logger.Error("MakeRequest HTTP Error " + response.StatusCode);
                    return RestApiResults.Errored<T>("HTTP Error " + response.StatusCode, url);
                }
                string json = await response.Content.ReadAsStringAsync();
                this.logger.Info("MakeRequest response length " + json.Length);
                // Success, ErrorMessage and the payload fields come from the JSON; only
                // OriginalUri is set here.
                var res = JsonConvert.DeserializeObject<T>(json);
                res.OriginalUri = url;
                return res;
            }
            catch (Exception e)
            {
                this.logger.Error("MakeRequest Exception " + e.Message);
                return RestApiResults.Errored<T>(e.Message, url);
            }
        }

        private void CheckRefreshToken(HttpResponseMessage response)
        {
            var headers = response.Headers.Where(header => header.Key.Equals("Authorization"));
            if (headers.Count()>0)
            {
                var header = headers.First();
                var tokenString = header.Value.First();
                // Stores the part after the first space of the header's first value. For example,
                // "Bearer abc.def" stores "abc.def".
                var token = tokenString.Split(' ')[1];
                this.logger.Info("Refresh JWT Token");
                A2WSettings.ShopperSetToken(token);
            }
        }
    }
    /// <summary>
    /// Base class for every result. Success and ErrorMessage come from the server's JSON or from
    /// Errored, and OriginalUri holds the URL that was requested.
    /// </summary>
    public class RestApiResults
    {
        public RestApiResults()
        {
        }

        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public string OriginalUri { get; set; }

        /// <summary>
        /// Creates T through its parameterless constructor and marks it failed; all other fields
        /// keep their defaults.
        /// </summary>
        internal static T Errored<T>(string message,string url)
            where T : RestApiResults
        {
            var res = (T)Activator.CreateInstance(typeof(T));
            res.ErrorMessage = message;
            res.Success = false;
            res.OriginalUri = url;

            return res;
        }
    }

    /// <summary>
    /// Properties are filled by name from the JSON response.
    /// </summary>
    public class AskRegistrationCodeApiResult : RestApiResults
    {
        public bool IsShopper { get; set; }
        public string ShopName { get; set; }
        public string ValidationCode { get; set; }
        public string Token { get; set; }
        public string MallName { get; set; }
    }

    public class RegisterDeviceApiResult : RestApiResults
    {
        public bool IsUserFilled { get; set; }
    }

    public class RegisterPersonApiResult : RestApiResults
    {
    }

    /// <summary>
    /// Extractions stays null when the JSON has no such field.
    /// </summary>
    public class ExtractionListApiResult : RestApiResults
    {
        public IEnumerable<Models.CouponModel> Extractions { get; set; }
    }

    /// <summary>
    /// Also stored whole by A2WSettings.SetLastExtraction and copied into a CouponModel by
    /// FromExtraction.
    /// </summary>
    public class RequestExtractionApiResult : RestApiResults
    {
        public bool IsWonExtraction { get; set; }
        public bool IsShopZero { get; set; }
        public string CouponCode { get; set; }

        public string ExtractionDate { get; set; }
        public string ExtractionTime { get; set; }

        public string ShopName { get; set; }
        public string MallName { get; set; }
        public bool IsMallClosed { get; set; }

        public string QrCodeUrl { get; set; }

        public string DiscountValue { get; set; }

        public bool IsUserFilled { get; set; }

        public bool IsFextrGained { get; set; }
        public string FextrAccessMode { get; set; }
        public int FextrThreshold { get; set; }

        public int FextrMissingPlay { get; set; }

        public string EventCloseDate { get; set; }
    }
    public class FextrListApiResult : RestApiResults
    {
        public IEnumerable<Models.FextrModel> Participations { get; set; }
    }
    /// <summary>
    /// Returned by RequestLogoByPosition; the LogoReady message handled in ImageHelper carries this
    /// type.
    /// </summary>
    public class RequestLogoByPositionResult : RestApiResults
    {
        public string LogoUrl { get; set; }
        public double Distance { get; set; }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>
    /// Carries only the inherited fields.
    /// </summary>
    public class ShopperLoggedInApiResult : RestApiResults
    {
    }

    public class ShopperLoginApiResult : RestApiResults
    {
        public string Token { get; set; }
        public string ShopName { get; set; }
        public string MallName { get; set; }
    }

    /// <summary>
    /// Result of ShopperConsumeCoupon; every flag and string is filled from the JSON body.
    /// </summary>
    public class ShopperConsumeCouponApiResult : RestApiResults
    {
        public string ErogationCode { get; set; }
        public bool IsValid { get; set; }
        public bool IsValidElsewhere { get; set; }
        public bool IsCurrentMall { get; set; }
        public bool IsExpired { get; set; }

        public bool IsErogated { get; set; }
        public bool IsUserNotFilled { get; set; }
        public string ExtractedAt { get; set; }
        public string ExtractedIn { get; set; }
        public string ErogatedAt { get; set; }
        public string DiscountValue { get; set; }
    }
}
