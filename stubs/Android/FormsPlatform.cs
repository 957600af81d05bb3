// Stand-in of Xamarin.Forms' Android platform: Forms.Init with the platform services the shared
// code needs, FormsAppCompatActivity, the renderer bases the app's renderers derive from, and a
// Platform that shows the app's page: it lays the page out at a phone's size, sends it Appearing
// (and the page it replaces Disappearing) and creates the registered renderer of each element.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AndroidStandIn;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static global::Android.Content.Context Context { get; private set; }

        static bool initialized;

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            Context = activity;
            if (initialized)
                return;
            MainLoop.Start();
            Device.PlatformServices = new Platform.Android.AndroidPlatformServices();
            Device.Info = new Platform.Android.PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            initialized = true;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !MainLoop.IsMainThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here; on Android, Forms reads it from the system's night mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainLoop.Post(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            MainLoop.PostDelayed(interval, () =>
            {
                if (callback())
                    StartTimer(interval, callback);
            });
        }

        public Ticker CreateTicker() => new MainLoopTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken);
            // A failing status throws HttpRequestException here; Xamarin.Forms on Android logs a
            // warning and returns null instead.
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync();
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

        public void OpenUriAction(Uri uri) => global::Android.App.Application.Context.StartActivity(new global::Android.Content.Intent(global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));

        public void QuitApplication()
        {
        }

        /// <summary>A native control's size: a line of text, or a square for an image.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // The numbers are fixed here: an image is 40 by 40, any other view is up to 320 wide,
            // and lists and web views are up to 400 high, the rest 40. Android measures the native
            // control instead.
            double width = view is Image ? 40 : Math.Min(widthConstraint, 320);
            double height = view is Image ? 40 : view is ListView || view is WebView ? Math.Min(heightConstraint, 400) : 40;
            return new SizeRequest(new Size(width, height));
        }
    }

    /// <summary>The app's own storage (UriImageSource keeps its cache there): a folder of the machine's temporary files.</summary>
    class AppStorage : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "App2Win2-storage");

        static string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    class MainLoopTicker : Ticker
    {
        bool enabled;

        protected override void EnableTimer()
        {
            enabled = true;
            Tick();
        }

        protected override void DisableTimer() => enabled = false;

        /// <summary>
        /// Signals every 16 ms of the main loop here; on Android the Forms ticker is timed by the
        /// display's frames.
        /// </summary>
        void Tick() => MainLoop.PostDelayed(TimeSpan.FromMilliseconds(16), () =>
        {
            if (!enabled)
                return;
            SendSignals();
            Tick();
        });
    }

    class PhoneDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Fixed phone sizes and a factor of 3 here; on Android they come from the device's display
        /// metrics.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(Platform.Width, Platform.Height);
        public override double ScalingFactor => 3;
    }

    class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty here; on Android it holds the Device.Styles entries such as TitleStyle and
        /// BodyStyle.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        Application application;
        bool started;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Platform.Show(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!started)
                application?.SendStart();
            else
                application?.SendResume();
            started = true;
        }

        protected override void OnStop()
        {
            application?.SendSleep();
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            Platform.Close(application);
            base.OnDestroy();
        }

        /// <summary>Closes the side menu when it is open; else the page handles it, or the activity ends.</summary>
        public override void OnBackPressed()
        {
            if (application?.MainPage is MasterDetailPage master && master.IsPresented)
                master.IsPresented = false;
            else if (application?.MainPage == null || !application.MainPage.SendBackButtonPressed())
                base.OnBackPressed();
        }
    }

    public class Platform
    {
        public const double Width = 360, Height = 640;

        static Application shownApplication;
        static Page shownPage;
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        internal static void Show(Application application)
        {
            if (shownApplication == null)
                MainLoop.Frame += Frame;
            shownApplication = application;
            shownPage = null;
            application.MainPage.Layout(new Rectangle(0, 0, Width, Height));
            Frame();
        }

        internal static void Close(Application application)
        {
            if (shownApplication == application)
                shownApplication = null;
        }

        /// <summary>The page the screen shows: the current page of the detail's navigation.</summary>
        public static Page CurrentPage
        {
            get
            {
                Page page = shownApplication?.MainPage;
                while (true)
                {
                    if (page is MasterDetailPage md)
                        page = md.Detail;
                    else if (page is NavigationPage nav && nav.CurrentPage != null)
                        page = nav.CurrentPage;
                    else
                        return page;
                }
            }
        }

        /// <summary>The side menu, while it is open.</summary>
        public static Page OpenMenu => shownApplication?.MainPage is MasterDetailPage md && md.IsPresented ? md.Master : null;

        public static IVisualElementRenderer GetRenderer(VisualElement element) => renderers.TryGetValue(element, out var renderer) ? renderer : null;

        /// <summary>One frame: a new page is laid out and appears, and new elements get their renderer.</summary>
        static void Frame()
        {
            var page = CurrentPage;
            if (page != shownPage)
            {
                var old = shownPage;
                shownPage = page;
                page?.Layout(new Rectangle(0, 0, Width, Height - 56));
                old?.SendDisappearing();
                page?.SendAppearing();
            }
            if (shownApplication?.MainPage is MasterDetailPage master)
                CreateRenderers(master.Master);
            CreateRenderers(shownPage);
        }

        static void CreateRenderers(Element element)
        {
            if (element == null)
                return;
            if (element is VisualElement visual && !renderers.TryGetValue(visual, out _))
            {
                var type = Registrar.Registered.GetHandlerType(visual.GetType());
                if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type))
                {
                    var renderer = (IVisualElementRenderer)Activator.CreateInstance(type, true);
                    renderers.Add(visual, renderer);
                    renderer.SetElement(visual);
                }
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToArray())
                CreateRenderers(child);
        }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : IVisualElementRenderer where TElement : VisualElement
    {
        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        protected global::Android.Content.Context Context => Forms.Context;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }
    }

    public class ViewRenderer : ViewRenderer<View, global::Android.Views.View>
    {
    }

    /// <summary>The renderers of Forms' own controls: each makes its native control when it gets its element.</summary>
    public class ControlRenderer<TView, TNativeView> : ViewRenderer<TView, TNativeView> where TView : View where TNativeView : global::Android.Views.View
    {
        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            // These renderers only create their native control; Android's renderers also copy the
            // element's text, colours and font onto it and keep them updated as the properties
            // change.
            if (Control == null)
                SetNativeControl((TNativeView)Activator.CreateInstance(typeof(TNativeView), Context));
        }
    }

    public class ButtonRenderer : ControlRenderer<Button, global::Android.Widget.Button>
    {
    }

    public class EntryRenderer : ControlRenderer<Entry, global::Android.Widget.EditText>
    {
    }

    public class LabelRenderer : ControlRenderer<Label, global::Android.Widget.TextView>
    {
    }

    public class DatePickerRenderer : ControlRenderer<DatePicker, global::Android.Widget.EditText>
    {
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        global::Android.App.Activity Activity { get; set; }
        void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivity();

        class CurrentActivity : ICurrentActivity
        {
            public global::Android.App.Activity Activity { get; set; }

            public void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle) => Activity = activity;
        }
    }
}

namespace HockeyApp.Android
{
    /// <summary>Crash reporting: a plain stand-in; crashes show on standard error instead.</summary>
    public static class CrashManager
    {
        public static void Register(global::Android.Content.Context context)
        {
        }
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    /// <summary>The scanner's Android init: the camera stand-in needs none.</summary>
    public static class Platform
    {
        public static void Init()
        {
        }
    }
}
