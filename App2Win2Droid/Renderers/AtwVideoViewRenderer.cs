/*
 * Plays a bundled video asset for an AtwVideoView through a native VideoView and a MediaPlayer
 * that the renderer owns. On each element change it releases the previous player, builds a fresh
 * VideoView, registers itself for surface callbacks, and starts a new player on the element's
 * LocalVideo asset. Frames reach the screen once SurfaceCreated hands the surface to the player.
 * On completion the player is released and the element's OnComplete runs. A failure during setup
 * is reported through the element's OnError.
 */
using System;
using Android.Widget;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using App2Win_2.CustomControls;
using App2Win_2.Droid;

using App2WinRenderers = App2Win_2.Droid.Renderers;
using Android.Media;
using Android.Util;
using App2Win_2.Droid.Helpers;

[assembly: ExportRenderer(typeof(AtwVideoView), typeof(App2WinRenderers.AtwVideoViewRenderer))]
namespace App2Win_2.Droid.Renderers
{
    public class AtwVideoViewRenderer : ViewRenderer<AtwVideoView, VideoView>, ISurfaceHolderCallback
    {
        private VideoView videoview;
        public AtwVideoView PclVideo { get; private set; }
        MediaPlayer Player;

        public AtwVideoViewRenderer()
        {
         
        }

        public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height)
        {
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<AtwVideoView> e)
        {
            // This is set before the try so the catch can still report to the new element.
            PclVideo = e.NewElement;
            try
            {
                base.OnElementChanged(e);
                // The earlier player is freed when the element changes or goes away.
                Player?.Release();
                if (PclVideo == null)
                    return;

                videoview = new VideoView(Context);
                SetNativeControl(videoview);
                Control.Holder.AddCallback(this);

                Player = new MediaPlayer();
                Play(PclVideo.LocalVideo);
                // The handler is attached only after Play returns, so an exception inside Play
                // goes to OnError with no completion handler on the new player.
                Player.Completion += OnComplete;
            }
            catch (Exception ex)
            {
                PclVideo?.OnError(null, new System.EventArgs());
            }
        }

        void OnComplete(object sender, EventArgs e)
        {
            Log.Info(MainActivity.TAG, "Video Completed");
            try
            {
                Player.Release();
                // Clearing the field makes SurfaceCreated and the next element change skip the
                // released player.
                Player = null;
            }
            catch (System.Exception ex)
            {
            }

            PclVideo.OnComplete(sender, e);
        }

        void Play(string fullPath)
        {
            var file = Forms.Context.Assets.OpenFd(fullPath);

            if (file != null)
            {
                // Offset and length pick this asset out of the packaged data that the descriptor
                // spans.
                Player.SetDataSource(file.FileDescriptor, file.StartOffset, file.Length);
                file.Close();
                Player.Prepare();
                Player.Start();
                Control.Layout(0, 200, Player.VideoWidth, 200 + Player.VideoHeight);
            }
        }


        public void SurfaceCreated(ISurfaceHolder holder)
        {
            // Video output reaches the screen only from here. Before the surface exists, the
            // player has no display. After completion there is no player left to show.
            Player?.SetDisplay(holder);
        }
    }
}
