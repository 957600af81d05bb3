/*
 * Each test drives a scripted app run: AppRun is seeded with key/value settings, taps, types and
 * scans, then asserts the pages, popups and stored settings it ends with. The tests share the
 * Contest collection fixture, which serves the app's requests. Contest.Replace swaps in one canned
 * answer until its result is disposed and records the requests that arrive meanwhile. The static
 * helpers Consume, Draw and Entries wrap the tap sequences that several tests repeat.
 */
using System.Linq;
using App2Win_2.PagesShopper;
using Xunit;

namespace App2Win2.Tests
{
    /// <summary>The rules, branches and error paths the jobs rest on.</summary>
    [Collection("app")]
    public class RulesTests
    {
        /// <summary>
        /// Shared through the "app" collection, so every class in it sees the same fixture, and
        /// xUnit never runs those classes in parallel while an answer is replaced.
        /// </summary>
        readonly Contest contest;

        public RulesTests(Contest contest)
        {
            this.contest = contest;
        }

        [Fact]
        public void RestApiFailsWithoutARequestForAnotherSiteAndOnHttpErrorsAndBadBodies()
        {
            // Every request inside this block gets a 200 answer whose body cannot be parsed as
            // JSON, and raw collects those requests.
            using (var raw = contest.Replace(Contest.Answer("200 OK", "not json")))
            {
                // The scanned URL points at another host, so the app must refuse it before sending
                // anything, which the empty Requests on the next line proves.
                new AppRun("phone", "3331", "regcode", "1").Do("tap buttonPlayNow", "scan http://other.example/qr?s=101").Shows("QR code non valido");
                Assert.Empty(raw.Requests);
                // The phone number does reach the server exactly once, and the unparseable body is
                // reported with the same retry message as a rejected number.
                new AppRun().Do("tap buttonPlayNow", "type entryPhoneNumber 3331234567", "tap buttonSendPhone").Shows("Ricontrolla il numero inserito e riprova.");
                Assert.Single(raw.Requests);
            }
            // A 500 status with an empty body must end in that same message.
            using (contest.Replace(Contest.Answer("500 Internal Server Error", "")))
                new AppRun().Do("tap buttonPlayNow", "type entryPhoneNumber 3331234567", "tap buttonSendPhone").Shows("Ricontrolla il numero inserito e riprova.");
        }

        [Fact]
        public void RestApiStoresARefreshedTokenAndPostsTheLoginFormWhole()
        {
            // The canned answer carries an Authorization header, and the startup token check must
            // replace the stored "old" token with "fresh".
            using (var raw = contest.Replace(Contest.Answer("200 OK", "{\"Success\":true}", "Authorization: Bearer fresh\n")))
            {
                var app = new AppRun("is_shopper", true, "access_token", "old").ShowsPage("SelectorPage");
                Assert.Equal("fresh", (string)app.Settings["access_token"]);
                // Both credentials hold & and =, so the form has to be percent-encoded: a&b=c is
                // sent as a%26b%3Dc and p=q&r as p%3Dq%26r, or the server would split the fields
                // wrongly.
                app.Push(() => new ShopperLoginPage()).Do("type EntryUsername a&b=c", "type EntryPassword p=q&r", "tap ButtonLogin").ShowsPage("SelectorPage");
                Assert.Contains("POST /api/shop/login HTTP/1.1 username=a%26b%3Dc&password=p%3Dq%26r", raw.Requests);
            }
        }

        [Fact]
        public void RegisteredNeedsPhoneAndCodeAndShopperNeedsAStoredTrue()
        {
            // A valcode without a regcode does not count as registered.
            new AppRun("phone", "3331", "valcode", "123").ShowsPage("HomeDescriptive");
            // is_shopper stored as false keeps a registered customer on HomePage rather than the
            // shopper side.
            new AppRun("is_shopper", false, "phone", "3331", "regcode", "123").ShowsPage("HomePage");
        }

        [Fact]
        public void ScanShowsItsPopupsAndTheStillPagesWhileVideoIsOff()
        {
            // Counted first, so the check on the last line sees only the assets played by this
            // test.
            var played = Android.Media.MediaPlayer.Played.Count;
            var app = new AppRun("video_works", false).Register(AppRun.NewPhone());
            app.Play(301).Shows("Il concorso non è attivo").Do("tap Ok").ShowsPage("HomePage");
            // The first play of 101 wins and goes on to FillProfile, and the repeat play on the
            // next line must be refused as already played.
            app.Play(101).ShowsPage("HaiVinto").ShowsPage("FillProfile").Do("back");
            app.Play(101).Shows("Hai già partecipato").Do("tap Ok").ShowsPage("HomePage");
            app.Play(102).ShowsPage("HaiPerso").ShowsPage("HaiPersoCta");
            Assert.DoesNotContain(AppRun.Played(played), asset => asset.EndsWith(".mp4"));
        }

        [Fact]
        public void CouponResultTellsProfileNotFilledValidUsedAndElsewhere()
        {
            // The first coupon is left with an unfilled profile; the second has its profile
            // filled.
            var unfilled = new AppRun().Register(AppRun.NewPhone()).Play(101).ShowsPage("FillProfile").Coupon;
            var filled = new AppRun().Register(AppRun.NewPhone()).Play(101).ShowsPage("FillProfile").FillProfile().ShowsPage("ShowDiscount").Coupon;
            var shop = new AppRun().ShopperLogin("3399999999");
            // The order matters: the filled coupon is accepted once, then reported as used, then
            // refused by a second shop.
            Consume(shop, unfilled, "Profilo cliente non compilato", "è necessario che il cliente compili il proprio profilo");
            Consume(shop, filled, "Codice Valido", "nel negozio Bar Aurora\\nSconto del valore di € 5\"");
            Consume(shop, filled, "Codice già Utilizzato", "nel negozio Bar Aurora\\nRegistrato alle ore ");
            Consume(new AppRun().ShopperLogin("3399999998"), filled, "Codice non valido per questo negozio", "nel negozio Bar Aurora\"");
        }

        static void Consume(AppRun shop, string code, string title, string text)
        {
            // Quoting the title makes it match a whole quoted label, not a fragment of other text.
            shop.Do("tap ButtonManualCode", "type EntryErogationCode " + code, "tap ButtonVerify").ShowsPage("CouponResultPage").Shows("\"" + title + "\"", text).Do("back");
        }

        [Fact]
        public void FinalDrawDetailOpensTheResultPageOfEachCase()
        {
            // Select is lazy, so both draws run only when the assertion enumerates them; the two
            // outcomes come back in either order, so they are sorted before comparing.
            var drawn = new[] { "3330000001", "3330000002" }.Select(phone => Draw(new AppRun().Register(phone), "Weekend per due", "FextrLogo: Image (immagine scaricata)"));
            Assert.Equal(new[] { "FextrHaiPersoPage", "FextrHaiVintoPage" }, drawn.OrderBy(page => page));
            // No detail arguments, so Shows checks nothing on the detail page for this phone.
            Assert.Equal("FextrChiusaNoSogliaPage", Draw(new AppRun().Register("3330000003")));
            // Two wins without filling the profile, then a loss, lead to the
            // FextrApertaSiSogliaPage outcome.
            var app = new AppRun().Register(AppRun.NewPhone());
            app.Play(101).ShowsPage("FillProfile").Do("back");
            app.Play(103).ShowsPage("FillProfile").Do("back");
            app.Play(102).ShowsPage("HaiPersoCta");
            Assert.Equal("FextrApertaSiSogliaPage", Draw(app, "JACKPOT (500€)"));
        }

        static string Draw(AppRun app, params string[] detail)
        {
            // LIST 1 is the first final draw in the menu's list.
            app.Do("menu", "tap Estrazioni finali", "tap LIST 1").ShowsPage("FextrDettaglio").Shows(detail);
            return app.Do("tap SCOPRI SE HAI VINTO").Page;
        }

        [Fact]
        public void LoseTellsOneMorePlayOrTheGainedAccessWithItsButton()
        {
            // One win with an unfilled profile, then a loss, asks for one more play.
            var app = new AppRun().Register(AppRun.NewPhone());
            app.Play(101).ShowsPage("FillProfile").Do("back");
            app.Play(102).ShowsPage("HaiPersoCta").Shows("Tenta la fortuna un'altra volta per poter partecipare", "[GIOCA]");
            // Two wins with the profile filled, then a loss, report gained access instead.
            app = new AppRun().Register(AppRun.NewPhone());
            app.Play(101).ShowsPage("FillProfile").FillProfile().ShowsPage("ShowDiscount").Do("back");
            app.Play(103).ShowsPage("ShowDiscount").Do("back");
            app.Play(102).ShowsPage("HaiPersoCta").Shows("Hai guadagnato punti per accedere all'estrazione finale", "[OK]");
            Assert.DoesNotContain("Completa il tuo profilo", app.Text);
            app.Do("tap OK").ShowsPage("HomePage");
        }

        [Fact]
        public void ProfileRefusesShortNamesAndBadEmails()
        {
            var app = new AppRun().Register(AppRun.NewPhone()).Play(101).ShowsPage("FillProfile");
            // The two-letter first name is refused although the email is fine.
            app.Do("type entryFirstName Al", "type entryLastName Rossi", "type entryEmail mario@example.it", "tap button").Shows("Dati non validi");
            // The email has no dot after the @, so it is refused; the hyphen, the dot in the local
            // part and the subdomain on the next line are all accepted.
            app.Do("tap Ok", "type entryFirstName Mario", "type entryEmail mario@example", "tap button").Shows("Dati non validi");
            app.Do("tap Ok", "type entryEmail mario.rossi-1@mail.example.info", "tap button").ShowsPage("ShowDiscount");
            Assert.Equal("mario.rossi-1@mail.example.info", (string)app.Settings["email"]);
        }

        [Fact]
        public void MenuShowsTheEntriesOfTheStateAndTenLogoTapsInARowResetEverything()
        {
            Assert.Equal("Privacy", Entries(new AppRun().Do("menu")));
            Assert.Equal("Coupon di oggi,Logout", Entries(new AppRun("is_shopper", true, "phone", "3331", "regcode", "1").Do("menu")));
            // Twelve settings are stored here, which is the count checked after the interrupted
            // taps.
            var app = new AppRun("is_shopper", false, "phone", "3331", "valcode", "1", "regcode", "2", "userfilled", true, "firstname", "Mario",
                "lastname", "Rossi", "dob", "", "email", "m@example.it", "lastextraction2", new { CouponCode = "X" }, "access_token", "t", "video_works", false);
            Assert.Equal("I miei coupon,Estrazioni finali,Privacy", Entries(app.Do("menu")));
            var nine = Enumerable.Repeat("tap Logo", 9).ToArray();
            // Tap Home breaks the run after nine taps, so the Logo tap after the menu starts a new
            // run and nothing is reset.
            app.Do(nine).Do("tap Home", "menu", "tap Logo");
            Assert.Equal(12, app.Settings.Count);
            // That earlier tap plus nine more makes ten in a row, which clears every setting and
            // returns to HomeDescriptive.
            app.Do(nine).ShowsPage("HomeDescriptive");
            Assert.Empty(app.Settings);
            Assert.Equal("Privacy", Entries(app));
        }

        /// <summary>
        /// Returns the menu entries found on screen in this fixed order, comma-joined; each must
        /// appear as a whole quoted label.
        /// </summary>
        static string Entries(AppRun app)
        {
            var text = app.Text;
            return string.Join(",", new[] { "I miei coupon", "Estrazioni finali", "Coupon di oggi", "Privacy", "Logout" }.Where(entry => text.Contains("\"" + entry + "\"")));
        }

        [Fact]
        public void NavigationKeepsOnlyTheLeafOrTheRootUnderIt()
        {
            // After a shopper logs in, SelectorPage is the only page on the stack.
            Assert.Equal(new[] { "SelectorPage" }, new AppRun().ShopperLogin("3399999999").Stack);
            var app = new AppRun().Register(AppRun.NewPhone()).Play(102).ShowsPage("HaiPersoCta");
            Assert.Equal(new[] { "HomePage", "HaiPersoCta" }, app.Stack);
            // GIOCA swaps the leaf for the scanner and keeps HomePage as the root.
            Assert.Equal(new[] { "HomePage", "QrCodeScanner" }, app.Do("tap GIOCA").ShowsPage("QrCodeScanner").Stack);
        }
    }
}
