/*
 * Handles a freshly scanned QR code: the page stores the scanned text, logs it and beeps, then a
 * one-shot one-second timer calls CheckQR. CheckQR stops with a popup when offline; otherwise it
 * sends the text to App.RestHelper.RequestExtraction, saves a successful result in A2WSettings and
 * sorts it into win, mall closed, three known error messages, or loss. Win and loss go through
 * LaunchProperPage, which picks a video or a static result page from the platform, the saved video
 * flag and device RAM, after which this page removes itself from the stack. The error branches
 * show a popup whose Ok pops back one page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Plugin.Connectivity;

using App2Win_2.Interfaces;
using App2Win_2.Helpers;

namespace App2Win_2.Pages
{
    public partial class AfterQrScan : ContentPage
    {
        private IDebugLogger logger;
        public string QrScanText { get; private set; }

        public AfterQrScan(string QrScanText)
        {
            InitializeComponent();

            this.QrScanText = QrScanText;

            // logger for debug
            logger = DependencyService.Get<IDebugLogger>();
            logger.Info("AfterQrScan " + QrScanText);

            // play sound
            DependencyService.Get<ISound>().PlayBeep();

            // Check the scanned code after a short delay
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                CheckQR();
                return false; // true runs it again, false stops it
            });
        }

        /// <summary>
        /// Branches are tested in order, so a successful win takes priority over every flag.
        /// IsMallClosed and the error strings are checked even when Success is false, and any
        /// result that matches none of them, including a failure with another message, ends on the
        /// loss page.
        /// </summary>
        public async void CheckQR()
        {
            // Offline, no request is made, and the popup's Ok returns to the root page rather than
            // just one page back.
            if (!CrossConnectivity.Current.IsConnected)
            {
                ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                                                "Connessione assente",
                                                "Controlla la tua connessione internet e riprova.",
                                                "Ok",
                                    new Command(() => { GoBack(); }));
                return;
            }

            RequestExtractionApiResult result = await App.RestHelper.RequestExtraction(QrScanText);
            if (result.Success)
            {
                // Any successful result is saved, winning or not, before the branching below.
                A2WSettings.SetLastExtraction(result);
            }

            if (result.Success && result.IsWonExtraction)
            {
                logger.Info("Extraction Win " + result.QrCodeUrl + " " + result.CouponCode + " Filled=" + result.IsUserFilled);
                A2WSettings.SetUserFilled(result.IsUserFilled);
                // The result page is pushed and awaited first, so this page is removed from
                // beneath it and Back from the result page skips it.
                await LaunchProperPage(true);

                // remove current page from navigation stack in order to go to the root page when back button is pressed
                Navigation.RemovePage(this);
            }
            else if (result.IsMallClosed) // successfully know that mall is close
            {
                ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                                                "Il Centro è chiuso",
                                                "Il concorso è attivo solo negli orari di apertura del centro commerciale",
                                                "Ok",
                                    new Command(() => { Navigation.PopAsync(); }));
            }
            else if ("NoActiveEvent".Equals(result.ErrorMessage))
            {
                // Error messages are compared with exact, case-sensitive string equality, so any
                // other wording falls through to the loss branch.
                ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                                                "",
                                                "Il concorso non è attivo",
                                                "Ok",
                                    new Command(() => { Navigation.PopAsync(); }));
            }
            else if ("URL non valido".Equals(result.ErrorMessage))
            {
                ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                                                "QR code non valido",
                                                "Puoi giocare in tutti i negozi abilitati del centro commerciale",
                                                "Ok",
                                    new Command(() => { Navigation.PopAsync(); }));
            }
            else if ("AlreadyExtractedDayShop".Equals(result.ErrorMessage))
            {
                ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                                                "Hai già partecipato",
                                                "Potrai tentare una nuova estrazione nello stesso negozio a partire da domani.",
                                                "Ok",
                                    new Command(() => { Navigation.PopAsync(); }));
            }
            else
            {
                // not winning result
                logger.Info("Extraction Lose " + result.QrCodeUrl + " " + result.CouponCode);
                await LaunchProperPage(false);

                // remove current page from navigation stack in order to go to the root page when back button is pressed
                Navigation.RemovePage(this);
            }
        }

        /// <summary>
        /// Returns the navigation Task so callers can await the push. For example, an Android
        /// device with the video flag on but 1024 MB of RAM fails the check below and gets HaiVinto
        /// or HaiPerso instead of the video pages; on iOS neither the flag nor the RAM is
        /// consulted.
        /// </summary>
        private Task LaunchProperPage(Boolean isWin)
        {
            // on iOS the video pages are always used
            if (Device.OS == TargetPlatform.iOS)
            {
                if (isWin)
                    return Navigation.PushAsync(new HaiVintoVideo3());
                else
                    return Navigation.PushAsync(new HaiPersoVideo());
            }

            // on the other platforms check video flag
            var videoOn = A2WSettings.IsVideoWorking();

            // on android, check also for RAM total amount and disable video if less than 1152 MB
            var videoRamOn = true;
            if (Device.OS == TargetPlatform.Android &&
                DependencyService.Get<IDeviceManager>().GetTotalRamInMb() < 1152)
                videoRamOn = false;

            if (videoOn && videoRamOn)
            {
                if (isWin)
                    return Navigation.PushAsync(new HaiVintoVideo3());
                else
                    return Navigation.PushAsync(new HaiPersoVideo());
            }
            else
            {
                if (isWin)
                    return Navigation.PushAsync(new HaiVinto());
                else
                    return Navigation.PushAsync(new HaiPerso());
            }
        }

        private void GoBack()
        {
            // Unlike the other popups' PopAsync, this clears the whole stack back to the root
            // page.
            Navigation.PopToRootAsync();
        }
    }
}
