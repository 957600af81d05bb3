/*
 * Central values shared by the app: REST endpoint URLs, brand colours, bundled image file names,
 * timings and external links. Every endpoint is built by appending a path to API_BASE. API_BASE is
 * read once from the A2W_API_BASE environment variable when the class is first used, and falls
 * back to the built-in host when the variable is unset.
 */
namespace App2Win_2
{
    public class Constants
    {
        public static readonly int ANDROID_KITKAT = 19;

        /// <summary>
        /// Static initializers run in declaration order, so API_BASE must stay above every field
        /// that concatenates it. If it were moved below them, those fields would be built from null
        /// and hold only the relative path, e.g. "shop/login".
        /// </summary>
        public static readonly string API_BASE = System.Environment.GetEnvironmentVariable("A2W_API_BASE") ?? "https://contest-host.example/api/";
        public static readonly string API_SHOPPER_LOGIN = API_BASE + "shop/login";
        public static readonly string API_SHOPPER_CHECK_AUTH = API_BASE + "shop/checkauth";
        public static readonly string API_SHOPPER_CONSUME = API_BASE + "shop/coupon/consume/";
        public static readonly string API_SHOPPER_GET_EXTRACTIONS = API_BASE + "shop/coupon";

        public static readonly string COLOR_PRIMARY = "#97BE0D";
        public static readonly string COLOR_LIGHT = "#FFFFFF";
        public static readonly string API_REGISTER_DEVICE = API_BASE + "reg-register-device/";
        public static readonly string API_REGISTER_PERSON = API_BASE + "reg-register-person/";
        public static readonly string API_COMPUTE_EXTRACTION = API_BASE + "extraction/";
        public static readonly string API_GET_WON_EXTRACTIONS = API_BASE + "won-extractions/";
        public static readonly string API_GET_FINAL_EXTRACTIONS = API_BASE + "fextr/";
        public static readonly string API_GET_LOGO_BY_POSITION = API_BASE + "mall-logo/";
        public static readonly string JACKPOT_IMAGE = "jackpot.png";
        public static readonly string POPUP_IMAGE_ERROR = "popup_error_icon2.jpeg";
        public static readonly string POPUP_IMAGE_CHECK = "popup_check_icon.png";

        public static readonly int VIDEO_FALLBACK_TIME = 5;
        public static readonly string PRIVACY_URL = "https://docs.google.com/viewer?url=http://contest-host.example/storage/privacy/privacy-terms-2017-01.pdf";
        public static readonly string REGOLAMENTO_URL = "https://docs.google.com/viewer?url=http://contest-host.example/storage/regolamento/regolamento-2017-01.pdf";
        public static readonly string SOCIAL_FACEBOOK_ID = "FACEBOOK_PAGE_ID";
        public static readonly string SOCIAL_YOUTUBE_URL = "https://www.youtube.com/user/examplechannel";
        public static readonly string SOCIAL_WEBSITE_URL = "http://contest-host.example/";

		/// <summary>
		/// The only mutable member here; it starts as null and any code can assign it at runtime.
		/// </summary>
		public static string LocationCustomMallLogo = null;
	}
}
