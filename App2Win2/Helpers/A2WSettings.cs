/*
 * Keeps the app's persistent state as key/value pairs in the Acr.Settings store: the shopper flag
 * and token, the customer's phone with validation and registration codes, profile fields, the last
 * extraction result and a video flag. Every method reads or writes the one shared store returned
 * by Get, so values stay between calls and are visible to every caller. RestApiHelper reads the
 * phone, registration code and token from here to build its URLs, so registration has to store
 * them before those calls. ResetAll clears every key this class uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Acr.Settings;

namespace App2Win_2.Helpers
{
    class A2WSettings
    {

        private static readonly string IsDeclaredAsShopperKey = "is_shopper";
        private static readonly string PhoneKey = "phone";
        private static readonly string ValidationCodeKey = "valcode";
        private static readonly string RegistrationCodeKey = "regcode";
        private static readonly string UserFilledKey = "userfilled";

        private static readonly string FirstNameKey = "firstname";
        private static readonly string LastNameKey = "lastname";
        private static readonly string BirthDateKey = "dob";
        private static readonly string EmailKey = "email";

        private static readonly string LastExtractionKey = "lastextraction2";

        private static readonly string ShopperTokenKey = "access_token";

        private static readonly string VideoIsWorkingKey = "video_works";

        /// <summary>
        /// Every accessor goes through this, so all of them share one store.
        /// </summary>
        internal static ISettings Get()
        {
            return Acr.Settings.Settings.Current;
        }

        /// <summary>
        /// Removes each of the twelve keys. Afterwards strings read as null, flags read as false,
        /// IsVideoWorking reads as true and IsCustomerRegistered reads as false.
        /// </summary>
        internal static void ResetAll()
        {
            Get().Remove(IsDeclaredAsShopperKey);
            Get().Remove(PhoneKey);
            Get().Remove(ValidationCodeKey);
            Get().Remove(RegistrationCodeKey);
            Get().Remove(UserFilledKey);
            Get().Remove(FirstNameKey);
            Get().Remove(LastNameKey);
            Get().Remove(BirthDateKey);
            Get().Remove(EmailKey);
            Get().Remove(LastExtractionKey);
            Get().Remove(ShopperTokenKey);
            Get().Remove(VideoIsWorkingKey);
        }

        internal static void SetVideoIsWorking(bool VideoIsWorking)
        {
            Get().Set<bool>(VideoIsWorkingKey, VideoIsWorking);
        }

        /// <summary>
        /// Returns true when the key was never set, so video counts as working until
        /// SetVideoIsWorking(false) is stored.
        /// </summary>
        internal static bool IsVideoWorking()
        {
            return (!Get().Contains(VideoIsWorkingKey) || Get().Get<bool>(VideoIsWorkingKey, false));
        }
        /// <summary>
        /// Returns false unless the key exists and holds true.
        /// </summary>
        internal static bool IsDeclaredAsShopper()
        {
            return (Get().Contains(IsDeclaredAsShopperKey) && Get().Get<bool>(IsDeclaredAsShopperKey, false));
        }
        internal static void SetIsShopper(bool IsShopper)
        {
            Get().Set<bool>(IsDeclaredAsShopperKey, IsShopper);
        }

        internal static string ShopperGetToken()
        {
            return Get().Get<string>(ShopperTokenKey, null);
        }

        internal static void ShopperSetToken(string JwtToken)
        {
            Get().Set<string>(ShopperTokenKey, JwtToken);
        }

        /// <summary>
        /// Drops only the token and leaves the shopper flag as it was.
        /// </summary>
        internal static void ShopperResetSession()
        {
            if (Get().Contains(ShopperTokenKey))
            {
                Get().Remove(ShopperTokenKey);
            }
        }
        /// <summary>
        /// Stores the phone and the validation code but no registration code, so
        /// IsCustomerRegistered stays false until CustomerRegisterDevice runs.
        /// </summary>
        internal static void CustomerPreregisterDevice(string PhoneNumber,string ValidationCode)
        {
            Get().Set<string>(PhoneKey, PhoneNumber);
            Get().Set<string>(ValidationCodeKey,ValidationCode);
        }
        internal static void CustomerRegisterDevice(string PhoneNumber,string RegistrationCode)
        {

            Get().Set<string>(PhoneKey, PhoneNumber);
            Get().Set<string>(RegistrationCodeKey, RegistrationCode);
        }
        /// <summary>
        /// Checks only that both keys exist, not what they hold.
        /// </summary>
        internal static bool IsCustomerRegistered()
        {
            return (Get().Contains(PhoneKey) && Get().Contains(RegistrationCodeKey));
        }
        internal static void SetUserFilled(bool IsUserFilled)
        {
            Get().Set<bool>(UserFilledKey, IsUserFilled);
        }
        /// <summary>
        /// Returns false when the flag was never set.
        /// </summary>
        internal static bool IsProfileCompleted()
        {
            return Get().Get<bool>(UserFilledKey, false);
        }

        /// <summary>
        /// Stores the four fields and then the user-filled flag, so IsProfileCompleted returns true
        /// afterwards.
        /// </summary>
        internal static void RegisterPerson(string FirstName, string LastName,string BirthDate,string Email)
        {
            Get().Set<string>(FirstNameKey, FirstName);
            Get().Set<string>(LastNameKey, LastName);
            Get().Set<string>(BirthDateKey, BirthDate);
            Get().Set<string>(EmailKey, Email);
            SetUserFilled(true);
        }

        internal static void SetLastExtraction(Helpers.RequestExtractionApiResult  Coupon) 
        {
            Get().Set<Helpers.RequestExtractionApiResult>(LastExtractionKey, Coupon);
            
        }

        /// <summary>
        /// Returns null when no extraction has been stored.
        /// </summary>
        internal static Helpers.RequestExtractionApiResult GetLastExtraction()
        {
            return Get().Get<Helpers.RequestExtractionApiResult>(LastExtractionKey, null);
        }

        /// <summary>
        /// Each string getter returns null for a key that is missing.
        /// </summary>
        internal static string GetPhone()
        {
            return Get().Get<string>(PhoneKey, null); 
        }
        internal static string GetValidationCode()
        {
            return Get().Get<string>(ValidationCodeKey, null);
        }
        internal static string GetRegistrationCode()
        {
            return Get().Get<string>(RegistrationCodeKey, null);
        }
        internal static string GetFirstName()
        {
            return Get().Get<string>(FirstNameKey, null);
        }

        internal static string GetLastName()
        {
            return Get().Get<string>(LastNameKey, null);
        }

    }
}
