// Stand-in of Android.Graphics, Android.Media, Android.Views and Android.Widget: what the app's
// renderers and players touch. Nothing is drawn; a player "plays" for a short while and then
// reports its completion on the main thread.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Content.Res;
using AndroidStandIn;

namespace Android.Graphics
{
    public class Typeface : Java.Lang.Object
    {
        Typeface(string asset)
        {
            Asset = asset;
        }

        public string Asset { get; }

        /// <summary>Fails on a missing asset, as Android does.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            if (!File.Exists(System.IO.Path.Combine(AssetManager.Root, path)))
                throw new Java.Lang.RuntimeException("Font asset not found " + path);
            return new Typeface(path);
        }
    }

    public enum Format
    {
        Unknown = 0
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        /// <summary>How long a clip plays here: the placeholders hold no real media.</summary>
        static readonly TimeSpan PlayTime = TimeSpan.FromSeconds(1);

        /// <summary>The assets every player started, in order.</summary>
        public static readonly List<string> Played = new List<string>();

        string source;
        bool released;

        public event EventHandler Completion;

        /// <summary>
        /// Always 0 here; Android reports the video's size once it is known.
        /// </summary>
        public int VideoWidth => 0;
        public int VideoHeight => 0;

        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length)
        {
            // Only the file name is kept, and offset and length are ignored; Android plays just
            // that range of the file.
            source = System.IO.Path.GetFileName(fd.Path);
        }

        public void Prepare()
        {
            if (source == null)
                throw new Java.Lang.IllegalStateException("no data source");
        }

        public void Start()
        {
            Played.Add(source);
            Android.Util.Log.Info("MediaPlayer", "playing " + source);
            MainLoop.PostDelayed(PlayTime, () =>
            {
                if (!released)
                    Completion?.Invoke(this, EventArgs.Empty);
            });
        }

        public void SetDisplay(Android.Views.ISurfaceHolder sh)
        {
        }

        public void Release()
        {
            released = true;
        }
    }
}

namespace Java.Lang
{
    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Center = 4
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public TextAlignment TextAlignment { get; set; }

        public void SetBackgroundResource(int resid)
        {
        }

        public void Layout(int l, int t, int r, int b)
        {
        }
    }

    public interface ISurfaceHolder
    {
        void AddCallback(ISurfaceHolderCallback callback);
    }

    public interface ISurfaceHolderCallback
    {
        void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height);
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context)
        {
        }

        public Android.Graphics.Typeface Typeface { get; set; }
        public Android.Views.GravityFlags Gravity { get; set; }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class VideoView : Android.Views.View
    {
        public VideoView(Context context) : base(context)
        {
            Holder = new SurfaceHolder();
        }

        public Android.Views.ISurfaceHolder Holder { get; }

        /// <summary>The surface is created later on the main thread, never inside AddCallback.</summary>
        class SurfaceHolder : Java.Lang.Object, Android.Views.ISurfaceHolder
        {
            public void AddCallback(Android.Views.ISurfaceHolderCallback callback)
            {
                // Only SurfaceCreated is ever sent here; Android also sends SurfaceChanged with
                // the surface's format and size, and SurfaceDestroyed when the surface goes away.
                MainLoop.Post(() => callback.SurfaceCreated(this));
            }
        }
    }
}
