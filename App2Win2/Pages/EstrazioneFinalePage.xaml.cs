/*
 * Shows the user's final-extraction participations: the constructor binds FinalExtractions to
 * FextrView, hooks taps and starts LoadList without waiting for it. LoadList stops early for
 * unregistered customers or offline devices; otherwise it fetches GetFextrList and refills the
 * collection. A tap loads that entry's logo and opens FextrDettaglio with it.
 */
using App2Win_2.Models;
using System.Linq;
using App2Win_2.Helpers;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Plugin.Connectivity;
using App2Win_2.Pages.Fextr;

namespace App2Win_2.Pages
{
	public partial class EstrazioneFinalePage : ContentPage
	{
        FextrListApiResult ApiResult;
        /// <summary>
        /// Bound once as the list's source; LoadList clears and adds to it, so the view updates in
        /// place.
        /// </summary>
        ObservableCollection<FextrListItemModel> FinalExtractions = new ObservableCollection<FextrListItemModel>();

		public EstrazioneFinalePage ()
		{
            InitializeComponent();

            this.FextrView.ItemsSource = FinalExtractions;
            this.FextrView.ItemTapped += OnItemTapped;

            LoadList();
        }

        async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as FextrListItemModel;
            var Fextr = item.Original;
            // Clearing the selection keeps the tapped row from staying highlighted when the user
            // returns.
            FextrView.SelectedItem = null;

            var Logo = await ImageHelper.LoadImage(Fextr.FextrLogo);
            await Navigation.PushAsync(new FextrDettaglio(Fextr, Logo));
        }

        async void LoadList()
        {
            if(!A2WSettings.IsCustomerRegistered())
            {
                this.HeaderLabel.Text = "Ogni volta che partecipi ad un evento partecipi all'estrazione finale dell'evento stesso. Partecipa ad almeno un evento e torna in questa sezione per scoprire se hai vinto!";
                return;
            }
            if (! CrossConnectivity.Current.IsConnected)
            {
                // Offline, the list stays empty and the header keeps its existing text.
                return;
            }
            
            ApiResult = await App.RestHelper.GetFextrList();

            if (ApiResult.Success)
            {
                FinalExtractions.Clear();
                ApiResult.Participations.ForEach((Fextr) => {
                    // The prize type must equal "jackpot" exactly to get the jackpot title; any
                    // other value is labelled as a prize.
                    FinalExtractions.Add(new FextrListItemModel()
                    {
                        Original = Fextr,
                        Text = Fextr.FextrPrizeType.Equals("jackpot") ? "Jackpot del " + Fextr.EventName : "Premio del " + Fextr.EventName,
                        TextColor = Constants.COLOR_PRIMARY,
                        Detail = "Presso " + Fextr.MallName,
                        DetailColor = "#AAAAAA",
                        Image = ImageSource.FromFile("giftbox_closed.png")
                    });
                });
                // With at least one entry the header text is replaced but hidden, and with none it
                // shows the participation hint. An unsuccessful ApiResult leaves both the list and
                // the header unchanged.
                if (ApiResult.Participations.Count() > 0)
                {
                    this.HeaderLabel.Text = "Ricorda: i codici vincenti sono validi solo per la giornata odierna";
                    this.HeaderLabel.IsVisible = false;
                }
                else
                {
                    this.HeaderLabel.Text = "Ogni volta che partecipi ad un evento partecipi alle estrazioni finali dell'evento stesso. Partecipa ad almeno un evento e torna in questa sezione per scoprire se hai vinto!";
                }
            }
        }
    }
}
