using Xunit;

namespace App2Win2.Tests
{
    [Collection("app")]
    public class CustomerJobsTests
    {
        [Fact]
        public void StartShowsTheFirstPageOfTheStoredState()
        {
            new AppRun().ShowsPage("HomeDescriptive");
            new AppRun("phone", "3331", "regcode", "123").ShowsPage("HomePage");
            new AppRun("is_shopper", true).ShowsPage("LoginPhoneNumberPage");
        }

        [Fact]
        public void WinShowsTheVideoThenTheProfileThenTheCoupon()
        {
            var app = new AppRun().Register(AppRun.NewPhone()).Play(101);
            app.ShowsPage("FillProfile");
            Assert.Contains("hai_vinto.mp4", Android.Media.MediaPlayer.Played);
            app.Do("type entryFirstName Mario", "type entryLastName Rossi", "type entryEmail mario@example.it", "tap button");
            app.ShowsPage("ShowDiscount").Shows("Buono Spesa di 5 €", "del negozio Bar Aurora");
        }
    }
}
