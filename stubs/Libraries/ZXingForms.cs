// A small working replacement of ZXing.Net.Mobile.Forms for this machine: a scanner view that
// raises OnScanResult with the ZXing.Result the camera side hands it, and a plain overlay.
using System;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public event Action<Result> OnScanResult;

        public bool IsScanning { get; set; }
        public bool IsAnalyzing { get; set; }
        public bool IsTorchOn { get; set; }
        public bool HasTorch => false;

        // Called by the camera side with a decoded code.
        public void RaiseScanResult(Result result)
        {
            OnScanResult?.Invoke(result);
        }
    }

    public class ZXingDefaultOverlay : Grid
    {
        readonly Label top = new Label { VerticalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Center };
        readonly Label bottom = new Label { VerticalOptions = LayoutOptions.End, HorizontalTextAlignment = TextAlignment.Center };
        readonly Button flash = new Button { Text = "Flash", IsVisible = false, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start };

        public event Action<Button, EventArgs> FlashButtonClicked;

        public ZXingDefaultOverlay()
        {
            Children.Add(top);
            Children.Add(bottom);
            Children.Add(flash);
            flash.Clicked += (s, e) => FlashButtonClicked?.Invoke(flash, e);
        }

        public string TopText { get => top.Text; set => top.Text = value; }
        public string BottomText { get => bottom.Text; set => bottom.Text = value; }
        public bool ShowFlashButton { get => flash.IsVisible; set => flash.IsVisible = value; }
    }
}
