/*
 * Drives the side menu of the MasterDetailPage passed in: each tap handler pushes a page onto
 * App.MasterNavigation and closes the drawer by setting IsPresented to false. The constructor
 * stores itself in App.MenuPage before calling Refresh, so other pages can re-run Refresh after
 * settings change, which shows or hides items by shopper mode and customer registration.
 * ResetCounter counts consecutive logo taps; every other handler zeroes it, and ten taps in a row
 * wipe all settings.
 */
using App2Win_2.Helpers;
using Xamarin.Forms;

namespace App2Win_2.Pages
{
    public partial class MenuPage : ContentPage
    {
        public MasterDetailPage ParentPage { get; private set; }

        /// <summary>
        /// Consecutive logo taps; tapping any other menu item starts the count over.
        /// </summary>
        private int ResetCounter;

        public MenuPage(MasterDetailPage Parent)
        {
            InitializeComponent();

            ParentPage = Parent;

            // Handlers
            TapGestureRecognizer LogoTapGesture = new TapGestureRecognizer();
            LogoTapGesture.Tapped += (s, e) => OnLogoClicked();
            Logo.GestureRecognizers.Add(LogoTapGesture);

            TapGestureRecognizer RegolamentoLabelTapGesture = new TapGestureRecognizer();
            RegolamentoLabelTapGesture.Tapped += (s, e) => OnRegolamentoClicked();
            RegolamentoLabel.GestureRecognizers.Add(RegolamentoLabelTapGesture);

            TapGestureRecognizer HomeTapGesture = new TapGestureRecognizer();
            HomeTapGesture.Tapped += (s, e) => OnHomeClicked();
            Home.GestureRecognizers.Add(HomeTapGesture);

            TapGestureRecognizer ShopperCouponTapGesture = new TapGestureRecognizer();
            ShopperCouponTapGesture.Tapped += (s, e) => OnShopperCouponClicked();
            ShopperCoupon.GestureRecognizers.Add(ShopperCouponTapGesture);

            TapGestureRecognizer ContattiTapGesture = new TapGestureRecognizer();
            ContattiTapGesture.Tapped += (s, e) => OnContattiClicked();
            CustomerContatti.GestureRecognizers.Add(ContattiTapGesture);
            // Refresh leaves this item's visibility as set here.
            CustomerContatti.IsVisible = false;

            TapGestureRecognizer CustomerCouponTapGesture = new TapGestureRecognizer();
            CustomerCouponTapGesture.Tapped += (s, e) => OnCouponClicked();
            CustomerCoupon.GestureRecognizers.Add(CustomerCouponTapGesture);

            TapGestureRecognizer CustomerFextrTapGesture = new TapGestureRecognizer();
            CustomerFextrTapGesture.Tapped += (s, e) => OnFextrClicked();
            CustomerFextr.GestureRecognizers.Add(CustomerFextrTapGesture);

            TapGestureRecognizer PrivacyTapGestureRecognizer = new TapGestureRecognizer();
            PrivacyTapGestureRecognizer.Tapped += (s, e) => OnPrivacyClicked();
            this.Privacy.GestureRecognizers.Add(PrivacyTapGestureRecognizer);

            TapGestureRecognizer ShopperLogoutTapGesture = new TapGestureRecognizer();
            ShopperLogoutTapGesture.Tapped += (s, e) => OnShopperLogoutClicked();
            ShopperLogout.GestureRecognizers.Add(ShopperLogoutTapGesture);

            // Registered before Refresh so code reaching through App.MenuPage finds this instance;
            // LoginValidatePage calls Refresh on it after a successful registration.
            App.MenuPage = this;

            Refresh();
        }

        private void OnFextrClicked()
        {
            ResetCounter = 0;
            App.MasterNavigation.PushAsync(new EstrazioneFinalePage());
            ParentPage.IsPresented = false;
        }

        private void OnRegolamentoClicked()
        {
            ResetCounter = 0;
            App.MasterNavigation.PushAsync(new RegolamentoPage());
            ParentPage.IsPresented = false;
        }
		private void OnPrivacyClicked()
		{
			ResetCounter = 0;
			App.MasterNavigation.PushAsync(new Pages.Privacy());
			ParentPage.IsPresented = false;
		}

        /// <summary>
        /// Reads both flags from settings on each call. Example: a registered customer outside
        /// shopper mode sees CustomerCoupon, CustomerFextr and Privacy; in shopper mode only
        /// ShopperLogout and ShopperCoupon of these are visible, whatever the registration flag; an
        /// unregistered non-shopper sees only Privacy of these.
        /// </summary>
        public void Refresh()
        {
            bool IsShopperMode = Helpers.A2WSettings.IsDeclaredAsShopper();
            bool IsCustomerRegistered = Helpers.A2WSettings.IsCustomerRegistered();

            CustomerCoupon.IsVisible = IsCustomerRegistered && !IsShopperMode;
            CustomerFextr.IsVisible = IsCustomerRegistered && !IsShopperMode;
            ShopperLogout.IsVisible = IsShopperMode;
            ShopperCoupon.IsVisible = IsShopperMode;
            Privacy.IsVisible = !IsShopperMode;
        }

        private void OnLogoClicked()
        {
            // Ten taps without another menu item in between trigger the reset; for example, nine
            // taps followed by Home reset the count to zero, and ten more are then needed. The
            // drawer stays open, and Refresh runs after ResetAll so the items match the cleared
            // settings.
            ResetCounter++;
            if (ResetCounter >= 10)
            {
                ResetCounter = 0;
                Helpers.A2WSettings.ResetAll();
                App.MasterNavigation.PushAsync(new HomeDescriptive());
                App.MasterNavigation.ShiftToLeaf();
                Refresh();
            }
        }

        private void OnHomeClicked()
        {
            ResetCounter = 0;
            App.MasterNavigation.PopToRootAsync();
            ParentPage.IsPresented = false;
        }

        private void OnCouponClicked()
        {
            ResetCounter = 0;
            App.MasterNavigation.PushAsync(new CouponList());
            ParentPage.IsPresented = false;
        }

        private void OnShopperCouponClicked()
        {
            ResetCounter = 0;
            App.MasterNavigation.PushAsync(new PagesShopper.CouponListSh());
            ParentPage.IsPresented = false;
        }

        private void OnContattiClicked()
        {
            ResetCounter = 0;
            App.MasterNavigation.PushAsync(new Contatti());
            ParentPage.IsPresented = false;
        }

        private void OnShopperLogoutClicked()
        {
            ResetCounter = 0;
            // Clears the shopper session and flag before pushing HomeDescriptive, so the final
            // Refresh hides the shopper items and shows Privacy again.
            Helpers.A2WSettings.ShopperResetSession();
            Helpers.A2WSettings.SetIsShopper(false);
            App.MasterNavigation.PushAsync(new HomeDescriptive());
            App.MasterNavigation.ShiftToLeaf();
            ParentPage.IsPresented = false;
            App.MenuPage.Refresh();
        }
    }
}
