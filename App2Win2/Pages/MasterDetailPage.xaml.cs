/*
 * Builds the app's root shell with a menu side and a content side: the menu gets a MenuPage
 * holding this shell, and the content gets a fresh NavigationPage whose Navigation is also
 * published on App for other pages to push onto. An existing App.MenuPage is refreshed, then
 * exactly one start page is pushed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App2Win_2.Helpers;
using App2Win_2.PagesShopper;

namespace App2Win_2.Pages
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class MasterDetailPage : Xamarin.Forms.MasterDetailPage
    {
        public NavigationPage NavigationPage
        {
            get;
            private set;
        }

        public MasterDetailPage()
        {
            InitializeComponent();

            Master = new MenuPage(this);
            Detail = NavigationPage = new NavigationPage();

            App.MasterNavigation = NavigationPage.Navigation;

            if (App.MenuPage != null)
            {
                App.MenuPage.Refresh();
            }

            // App.IS_DEBUG takes precedence over everything; otherwise a declared shopper gets
            // WhiteTransientPage whether or not a customer is registered.
            if (App.IS_DEBUG)
            {
                NavigationPage.PushAsync(new MainDevPage());
            }
            else
            {
                if (A2WSettings.IsDeclaredAsShopper())
                {
                    NavigationPage.PushAsync(new WhiteTransientPage());

                }
                else
                {
                    if (A2WSettings.IsCustomerRegistered())
                    {
                        //customer 
                        NavigationPage.PushAsync(new HomePage());
                    }
                    else
                    {
                        //customer non registrato
                        NavigationPage.PushAsync(new HomeDescriptive());
                    }
                }
            }

        }
    }
}
