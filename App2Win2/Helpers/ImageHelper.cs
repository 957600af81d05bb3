/*
 * Puts a mall logo on an Image. When the logo URL is already known it is set directly. Otherwise
 * the logo is set after a LogoReady message arrives, by downloading the image into memory and
 * fading it in.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App2Win_2.Helpers
{
    public class ImageHelper
    {
        public static void SetLogo(object Caller,Image Logo)
        {
            if (Constants.LocationCustomMallLogo != null)
            {
                Logo.Source = ImageSource.FromUri(new System.Uri(Constants.LocationCustomMallLogo));
            }
            else
            {
                // The subscription is keyed on Caller. The handler reads
                // Constants.LocationCustomMallLogo when the message arrives and does not use the
                // message's payload.
                MessagingCenter.Subscribe<object, RequestLogoByPositionResult>(Caller, "LogoReady", async (sender, res) =>
                {
                    var LogoSource = await ImageHelper.LoadImage(Constants.LocationCustomMallLogo);
                    // Fades out over one second, swaps the source, then fades back in over one
                    // second.
                    await Logo.FadeTo(0.1, 1000, Easing.Linear);
                    Logo.Source = LogoSource;
                    await Logo.FadeTo(1.0, 1000, Easing.Linear);
                });
            }
        }

        public static async Task<ImageSource> LoadImage(string url)
        {
            using (HttpClient client = new HttpClient())
            {
                client.MaxResponseContentBufferSize = 256000;

                // The whole image is copied into memory before the client is disposed, so the
                // returned source does not depend on the connection.
                var image = new MemoryStream();
                using (var stream = await client.GetStreamAsync(new Uri(url)))
                    await stream.CopyToAsync(image);

                // The factory reads the one downloaded image and does not fetch it again on each
                // call.
                return ImageSource.FromStream(() => new MemoryStream(image.ToArray()));
            }

        }


    }

}
