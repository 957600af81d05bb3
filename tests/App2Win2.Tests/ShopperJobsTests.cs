/*
 * Covers the shopper side end to end, plus MainDevPage: stored token checks at startup, username
 * login, scanned and typed coupon checks, today's coupon list and logout. Every test logs in
 * through AppRun against the shared Contest fixture. One test swaps in a canned server answer to
 * reach the generic failure popup.
 */
using App2Win_2.Pages;
using App2Win_2.PagesShopper;
using Xunit;

namespace App2Win2.Tests
{
    /// <summary>What a shopper does with the app, and MainDevPage, one short test each.</summary>
    [Collection("app")]
    public class ShopperJobsTests
    {
        /// <summary>
        /// The shared "app" collection fixture; Replace on it changes the server's answer for the
        /// whole collection.
        /// </summary>
        readonly Contest contest;

        public ShopperJobsTests(Contest contest)
        {
            this.contest = contest;
        }

        [Fact]
        public void StartChecksTheStoredTokenThenShowsTheSelectorOrThePhoneLogin()
        {
            // A token from a real login must be accepted at startup, while an unknown one sends
            // the shopper back to the phone login.
            var token = (string)new AppRun().ShopperLogin("3399999999").Settings["access_token"];
            new AppRun("is_shopper", true, "access_token", token).ShowsPage("SelectorPage");
            new AppRun("is_shopper", true, "access_token", "expired").ShowsPage("LoginPhoneNumberPage");
        }

        [Fact]
        public void UsernameLoginRefusesWrongPasswordsThenOpensTheSelector()
        {
            var app = new AppRun().Push(() => new ShopperLoginPage()).ShowsPage("ShopperLoginPage");
            // The password belongs to another account, so this login fails; after the popup is
            // dismissed, the right password succeeds and stores a non-empty token.
            app.Do("type EntryUsername negozio101", "type EntryPassword password102", "tap ButtonLogin").Shows("Login Fallito", "Username o password errati.");
            app.Do("tap Ok", "type EntryPassword password101", "tap ButtonLogin").ShowsPage("SelectorPage");
            Assert.NotEmpty((string)app.Settings["access_token"]);
        }

        [Fact]
        public void ScannedCouponShowsItsResultFromItsFirstEightCharacters()
        {
            // The scanned text has eleven characters, but only OLDC0001, its first eight, is
            // checked and shown.
            new AppRun().ShopperLogin("3399999999").Do("tap ButtonQrScan", "scan OLDC0001XYZ").ShowsPage("CouponResultPage")
                .Shows("\"Codice scaduto\"", "\"OLDC0001\"", "Il presente codice non è stato estratto in data odierna, per cui è scaduto");
        }

        [Fact]
        public void TypedCouponShowsItsResultOrTheFailurePopup()
        {
            var app = new AppRun().ShopperLogin("3399999999");
            app.Do("tap ButtonManualCode", "type EntryErogationCode ZZZZ0000", "tap ButtonVerify").ShowsPage("CouponResultPage")
                .Shows("\"Codice non valido\"", "Codice non riconosciuto in questo centro commerciale.");
            // The code is typed before the answer is replaced, so only the verify request gets the
            // canned answer.
            app.Do("back", "tap ButtonManualCode", "type EntryErogationCode ZZZZ0000");
            // A Success false reply with an ErrorMessage ends in the unknown-error popup, not in a
            // coupon result page.
            using (contest.Replace(Contest.Answer("200 OK", "{\"Success\":false,\"ErrorMessage\":\"NotLoggedIn\"}")))
                app.Do("tap ButtonVerify").Shows("Errore sconosciuto", "Riprova tra qualche istante.");
        }

        [Fact]
        public void TodaysCouponsListTheShopsWins()
        {
            // A coupon won by a customer today has to appear in the shop's list with the time it
            // was drawn.
            var code = new AppRun().Register(AppRun.NewPhone()).Play(101).ShowsPage("FillProfile").Coupon;
            new AppRun().ShopperLogin("3399999999").Do("menu", "tap Coupon di oggi").ShowsPage("CouponListSh")
                .Shows("Coupon spesa ritirati oggi.", code + " | Estratto alle ");
        }

        [Fact]
        public void LogoutGoesBackToHomeDescriptiveAsACustomer()
        {
            var app = new AppRun().ShopperLogin("3399999999").Do("menu", "tap Logout").ShowsPage("HomeDescriptive");
            Assert.False((bool)app.Settings["is_shopper"]);
            // Logout must leave is_shopper false and no stored token.
            Assert.Null(app.Settings["access_token"]);
            app.Do("menu").Shows("Privacy: AtwLabel");
            Assert.DoesNotContain("Logout", app.Text);
        }

        [Fact]
        public void DevPageShowsTheStoredValuesAndOpensEachPage()
        {
            var app = new AppRun("phone", "3331", "valcode", "11111", "regcode", "22222", "lastextraction2", new { CouponCode = "ABCD1234", QrCodeUrl = "http://127.0.0.1/qr.png" });
            // No userfilled value is stored, so the profile state shows as "Not Filled".
            app.Push(() => new MainDevPage()).ShowsPage("MainDevPage")
                .Shows("tPhone: AtwLabel \"3331\"", "\"11111\"", "\"22222\"", "\"ABCD1234\"", "\"Not Filled\"");
            // Pairs of a button label and the page it opens.
            var pages = new[] { "Login", "LoginPhoneNumberPage", "Validazione", "LoginValidatePage", "Home", "HomePage", "QR Scanner", "QrCodeScanner",
                "Completa profilo", "FillProfile", "Lista coupon", "CouponList", "Hai perso", "HaiPerso" };
            // Steps by two through the pairs; each page is closed with back before the next one is
            // opened.
            for (int i = 0; i < pages.Length; i += 2)
                app.Do("tap " + pages[i]).ShowsPage(pages[i + 1]).Do("back").ShowsPage("MainDevPage");
            // The still pages go on by themselves after 5 s: waited for, so no timer outlives the test.
            app.Do("tap Hai vinto").ShowsPage("HaiVinto").ShowsPage("FillProfile");
        }
    }
}
