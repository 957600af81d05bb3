/*
 * End-to-end tests that start the app and drive it with command strings (tap, type, done, back,
 * menu, location, plus Play and Register helpers), then check the shown page, its texts, the
 * stored settings and side effects such as opened links and played media. Each test builds one or
 * more AppRun instances, some given stored settings as alternating key/value arguments, and chains
 * Do, ShowsPage and Shows calls on them. The Collection attribute puts every test in the shared
 * "app" collection, which xUnit never runs in parallel with itself, because the tests share static
 * state such as Phone.Browser, MediaPlayer.Played and the default thread culture.
 */
using System.Globalization;
using System.Linq;
using AndroidStandIn;
using App2Win_2;
using App2Win_2.Droid.Renderers;
using App2Win_2.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace App2Win2.Tests
{
    /// <summary>What a customer does with the app, one short test each.</summary>
    [Collection("app")]
    public class CustomerJobsTests
    {
        [Fact]
        public void StartLoadsTheFontsAndShowsThePageOfTheStoredState()
        {
            // With no stored settings the start page is HomeDescriptive; with a phone and regcode
            // stored, the same start shows HomePage instead.
            new AppRun().ShowsPage("HomeDescriptive");
            // The font is read from the Android renderer's native control inside MainLoop.Invoke,
            // the same way Screen reaches every element.
            var font = MainLoop.Invoke(() => ((ButtonRenderer)Platform.GetRenderer(Platform.CurrentPage.FindByName<Button>("buttonPlayNow"))).Control.Typeface?.Asset);
            Assert.Equal("fonts/bariol-bold.otf", font);
            new AppRun("phone", "3331", "regcode", "123").ShowsPage("HomePage");
        }

        [Fact]
        public void SocialLinksOpenFacebookYouTubeAndTheWebsite()
        {
            var links = new[] { "tap Seguici su Facebook", "tap Guarda i nostri video su YouTube", "tap Visita il nostro sito" };
            var app = new AppRun();
            // The browser list is cleared only after the first run has started, so the final check
            // sees exactly six links: three tapped on HomeDescriptive and then the same three on
            // HomePage, in that order.
            Phone.Browser.Clear();
            app.Do(links);
            new AppRun("phone", "3331", "regcode", "123").ShowsPage("HomePage").Do(links);
            var opened = new[] { "https://www.facebook.com/" + Constants.SOCIAL_FACEBOOK_ID, Constants.SOCIAL_YOUTUBE_URL, Constants.SOCIAL_WEBSITE_URL };
            Assert.Equal(opened.Concat(opened), Phone.Browser);
        }

        [Fact]
        public void PhoneLoginSendsCustomersToValidationAndShopsToTheSelector()
        {
            var phone = AppRun.NewPhone();
            var app = new AppRun().Do("tap buttonPlayNow", "tap terms").ShowsPage("Privacy");
            // A two-digit number is rejected with an alert, which the next Do closes with "tap Ok"
            // before a valid number is entered.
            app.Do("back", "type entryPhoneNumber 12", "tap buttonSendPhone").Shows("Ricontrolla il numero inserito e riprova.");
            app.Do("tap Ok", "type entryPhoneNumber " + phone, "tap buttonSendPhone").ShowsPage("LoginValidatePage");
            Assert.Equal(phone, (string)app.Settings["phone"]);
            // This number is expected to belong to a shop, so it leads to SelectorPage and stores
            // is_shopper as true.
            app.Do("back", "type entryPhoneNumber 3399999999", "tap buttonSendPhone").ShowsPage("SelectorPage");
            Assert.True((bool)app.Settings["is_shopper"]);
        }

        [Fact]
        public void ValidationRegistersTheDeviceAfterAWrongCodeAndANewOne()
        {
            var phone = AppRun.NewPhone();
            var app = new AppRun().Do("tap buttonPlayNow", "type entryPhoneNumber " + phone, "tap buttonSendPhone").ShowsPage("LoginValidatePage");
            app.Do("type entryRegistrationCode 0", "tap buttonSendRegcode").Shows("Il codice inserito non è corretto");
            app.Do("tap Ok", "tap RequestNewCode").Shows("Ti abbiamo inviato un nuovo codice di registrazione");
            // Contest.LastSms gives the newest code sent to this phone, which after RequestNewCode
            // is the replacement code, and the same value is expected in the regcode setting.
            app.Do("tap Ok", "type entryRegistrationCode " + Contest.LastSms(phone), "tap buttonSendRegcode").ShowsPage("HomePage");
            Assert.Equal(Contest.LastSms(phone), (string)app.Settings["regcode"]);
            // Only HomePage is left on the stack, so the login pages are not kept under it.
            Assert.Equal(new[] { "HomePage" }, app.Stack);
        }

        [Fact]
        public void ScannedCodeBeepsAndShowsTheMallClosedPopup()
        {
            var app = new AppRun().Register(AppRun.NewPhone());
            // The count of media played so far is taken first, so AppRun.Played checks only what
            // this play starts.
            var played = Android.Media.MediaPlayer.Played.Count;
            app.Play(201).Shows("Il Centro è chiuso", "Il concorso è attivo solo negli orari di apertura del centro commerciale");
            Assert.Contains("beep_07.mp3", AppRun.Played(played));
            app.Do("tap Ok").ShowsPage("HomePage");
        }

        [Fact]
        public void WinShowsTheVideoThenTheProfileThenTheCoupon()
        {
            var app = new AppRun().Register(AppRun.NewPhone());
            var played = Android.Media.MediaPlayer.Played.Count;
            app.Play(101).ShowsPage("FillProfile");
            Assert.Contains("hai_vinto.mp4", AppRun.Played(played));
            app.FillProfile().ShowsPage("ShowDiscount").Shows("Buono Spesa di 5 €", app.Coupon, "all'interno del negozio Bar Aurora del centro commerciale Centro Aurora");
        }

        [Fact]
        public void LoseShowsTheVideoThenTheFinalDrawProgress()
        {
            var app = new AppRun().Register(AppRun.NewPhone());
            var played = Android.Media.MediaPlayer.Played.Count;
            app.Play(102).ShowsPage("HaiPersoCta").Shows("Tenta la fortuna altre 2 volte per poter partecipare all'estrazione finale!", "[GIOCA]");
            Assert.Contains("hai_perso.mp4", AppRun.Played(played));
            // A lose with no play missing: its button goes home; the video's surface comes back and its view goes away after the end.
            HaiPersoVideo page = null;
            // Stored state for a registered user with a filled profile whose lastextraction2 has
            // no missing plays and no gain, which makes the lose page offer OK instead of GIOCA.
            app = new AppRun("phone", "3331", "regcode", "1", "userfilled", true, "lastextraction2", new { IsFextrGained = false, FextrMissingPlay = 0 });
            // The page is built inside the Push lambda and kept in page, so its renderer can be
            // reached below.
            app.Push(() => page = new HaiPersoVideo()).ShowsPage("HaiPersoCta").Shows("Hai guadagnato punti per accedere all'estrazione finale", "[OK]");
            MainLoop.Invoke(() =>
            {
                // Runs on the main thread like all renderer access; SetElement(null) detaches the
                // renderer from the view after the surface callback.
                var renderer = (AtwVideoViewRenderer)Platform.GetRenderer((View)page.Content);
                renderer.SurfaceCreated(renderer.Control.Holder);
                renderer.SetElement(null);
            });
            app.Do("tap OK").ShowsPage("HomePage");
        }

        [Fact]
        public void ProfileChecksTheFieldsRegistersThePersonAndGoesHome()
        {
            var app = new AppRun().Register(AppRun.NewPhone());
            // Two wins are left with back before the profile is filled, so the later lose still
            // asks to complete it.
            app.Play(101).ShowsPage("FillProfile").Do("back");
            app.Play(103).ShowsPage("FillProfile").Do("back");
            app.Play(102).ShowsPage("HaiPersoCta").Shows("Completa il tuo profilo per validare l'iscrizione all'estrazione finale.");
            // Tapping what is named button with the fields still empty gives the invalid-data
            // alert.
            app.Do("tap COMPLETA PROFILO").ShowsPage("FillProfile").Do("tap button").Shows("Dati non validi");
            app.Do("tap Ok").FillProfile().ShowsPage("HomePage");
            Assert.Equal("Mario", (string)app.Settings["firstname"]);
            Assert.True((bool)app.Settings["userfilled"]);
        }

        [Fact]
        public void MyCouponsListTodaysWinAndOpenItsDiscount()
        {
            var app = new AppRun().Register(AppRun.NewPhone()).Play(101).ShowsPage("FillProfile");
            var code = app.Coupon;
            // CouponList rows render as "Text | Detail", so the coupon code is followed by its
            // extraction time and shop.
            app.Do("back", "menu", "tap I miei coupon").ShowsPage("CouponList").Shows(code + " | Estratto alle ", " presso Bar Aurora, Centro Aurora");
            // The first visit to the coupon goes through FillProfile because the profile is still
            // empty; once filled, the same row opens ShowDiscount directly.
            app.Do("tap LIST 1").ShowsPage("FillProfile").FillProfile().ShowsPage("ShowDiscount").Shows(code);
            app.Do("menu", "tap I miei coupon").ShowsPage("CouponList").Do("tap LIST 1").ShowsPage("ShowDiscount").Shows(code);
        }

        [Fact]
        public void FinalDrawsOpenTheDetailAndItsResultPage()
        {
            var app = new AppRun().Register(AppRun.NewPhone()).Play(102).ShowsPage("HaiPersoCta");
            app.Do("menu", "tap Estrazioni finali").ShowsPage("EstrazioneFinalePage").Shows("Jackpot del Evento Aurora | Presso Centro Aurora");
            app.Do("tap LIST 1").ShowsPage("FextrDettaglio").Shows("JACKPOT (500€)", "jackpot.png");
            app.Do("tap SCOPRI SE HAI VINTO").ShowsPage("FextrApertaNoSogliaPage").Shows("giocare nei negozi del centro commerciale almeno 3 volte!");
        }

        [Fact]
        public void MenuOpensRegolamentoPrivacyAndHome()
        {
            var app = new AppRun().Do("menu", "tap Regolamento").ShowsPage("RegolamentoPage").Shows(Constants.REGOLAMENTO_URL);
            app.Do("menu", "tap Privacy").ShowsPage("Privacy").Shows(Constants.PRIVACY_URL);
            app.Do("menu", "tap Home").ShowsPage("HomeDescriptive");
            // Choosing Home from the menu leaves HomeDescriptive as the only page on the stack.
            Assert.Equal(new[] { "HomeDescriptive" }, app.Stack);
        }

        [Fact]
        public void GpsPositionFadesInTheNearestMallsLogo()
        {
            // On a phone set to Italian, which writes numbers with a decimal comma.
            var culture = CultureInfo.DefaultThreadCurrentCulture;
            // Only threads that set no culture of their own take this default, so code started
            // after it formats numbers with a decimal comma; Screen parses the location command
            // with InvariantCulture, so "45.4642" still reads as intended.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("it-IT");
            try
            {
                // Screen.Source prints "(immagine scaricata)" for an image source that is neither
                // a file nor a URI source.
                new AppRun().Do("location 45.4642 9.19").Shows("Logo: Image (immagine scaricata)");
            }
            finally
            {
                // Restored in finally so a failing Shows does not leave the Italian culture for
                // the other tests.
                CultureInfo.DefaultThreadCurrentCulture = culture;
            }
            Assert.EndsWith("/img/mall-aurora.png", Constants.LocationCustomMallLogo);
        }
    }
}
