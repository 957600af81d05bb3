/*
 * Developer page that shows values read from A2WSettings and offers one button per page to open it
 * directly. Each handler pushes a fresh instance of its page onto the navigation stack.
 */
using App2Win_2.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2Win_2.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainDevPage : ContentPage
    {
        public MainDevPage()
        {
            InitializeComponent();

            tPhone.Text = A2WSettings.GetPhone();
            tValcode.Text = A2WSettings.GetValidationCode();
            tRegcode.Text = A2WSettings.GetRegistrationCode();
            var lastExtraction = A2WSettings.GetLastExtraction();
            // With no stored extraction, the field shows "n/a".
            tLastExtraction.Text = (lastExtraction != null) ? lastExtraction.CouponCode : "n/a";
            // Shows only whether the profile is complete, not its contents.
            tUserFilled.Text = (A2WSettings.IsProfileCompleted()) ? "Filled" : "Not Filled";

        }

        /// <summary>
        /// Handlers are wired from XAML. Each push creates a new page, so that page's constructor
        /// runs again; for example, CouponList reloads its list.
        /// </summary>
        async void OnDesignLogin    (object sender, System.EventArgs args)  { await Navigation.PushAsync(new LoginPhoneNumberPage()); }
        async void OnDesignValidate (object sender, System.EventArgs args)  { await Navigation.PushAsync(new LoginValidatePage()); }
        async void OnDesignHomepage (object sender, System.EventArgs args)  { await Navigation.PushAsync(new HomePage()); }
        async void OnDesignQrScanner(object sender, System.EventArgs args)  { await Navigation.PushAsync(new QrCodeScanner());    }
        async void OnDesignHaiPerso(object sender, System.EventArgs args)  { await Navigation.PushAsync(new HaiPerso()); }
        async void OnDesignHaiVinto(object sender, System.EventArgs args)  { await Navigation.PushAsync(new HaiVinto()); }
        async void OnDesignCompletaProfilo(object sender, System.EventArgs args) { await Navigation.PushAsync(new FillProfile()); }
        async void OnDesignCouponList(object sender, System.EventArgs args) { await Navigation.PushAsync(new CouponList()); }
    }
}
