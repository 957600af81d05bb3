using System;
using Xamarin.Forms;

namespace App2Win_2.CustomControls
{
    /// <summary>
    /// Plays the LocalVideo asset through the platform renderer, which reports the end or a
    /// failure through OnComplete and OnError.
    /// </summary>
    public class AtwVideoView : View
    {
        public string LocalVideo { get; set; }

        public event EventHandler Completed;
        public event EventHandler Error;

        public void OnComplete(object sender, EventArgs e)
        {
            Completed?.Invoke(this, e);
        }

        public void OnError(object sender, EventArgs e)
        {
            Error?.Invoke(this, e);
        }
    }
}
