/*
 * Plays a short bundled beep for shared code through the ISound dependency. Each PlayBeep creates
 * its own MediaPlayer, stores it in Player, loads the asset and starts it, and OnComplete releases
 * whichever player finished. Any exception while creating or starting a beep is swallowed, so a
 * failed beep stays silent.
 */
using Android.Media;
using App2Win_2.Interfaces;
using System;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(App2Win_2.Droid.SoundImpl))]

namespace App2Win_2.Droid
{
    public class SoundImpl : Java.Lang.Object, ISound
    {
        public MediaPlayer Player { get; private set; }
        public void PlayBeep()
        {
            try
            {
                Player = new MediaPlayer();
                Player.Completion += OnComplete;
                Play("beep_07.mp3");
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Frees the player whose playback ended. Player stays null until the next beep, unless a
        /// newer beep is playing.
        /// </summary>
        void OnComplete(object sender, EventArgs e)
        {
            try
            {
                ((MediaPlayer)sender).Release();
                if (Player == sender)
                    Player = null;
            }
            catch (System.Exception)
            {
            }
        }
        void Play(string fullPath)
        {
            var file = Forms.Context.Assets.OpenFd(fullPath);

            if (file != null)
            {
                // Offset and length select this asset within the packaged data that the descriptor
                // spans.
                Player.SetDataSource(file.FileDescriptor, file.StartOffset, file.Length);
                file.Close();
                Player.Prepare();
                Player.Start();
            }
        }
    }
}
