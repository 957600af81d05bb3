using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Launcher;
using Newtonsoft.Json.Linq;
using Xunit;

namespace App2Win2.Tests
{
    /// <summary>
    /// The contest stand-in, started once for the run on a free loopback port, with the app
    /// pointed at it. Every test class joins this collection: the app is one per process.
    /// </summary>
    public class Contest : IDisposable
    {
        public static readonly int Port = FreePort();
        public static readonly StringBuilder Output = new StringBuilder();
        ContestServer.Server server;

        public Contest()
        {
            Environment.SetEnvironmentVariable("A2W_API_BASE", "http://127.0.0.1:" + Port + "/api/");
            server = ContestServer.Server.Start(Port, TextWriter.Synchronized(new StringWriter(Output)));
        }

        public void Dispose() => server?.Dispose();

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Puts in the stand-in's place a server that gives every request the same raw answer and
        /// keeps each request line with its body; the stand-in, with its state, is back when the
        /// result is disposed.
        /// </summary>
        public RawServer Replace(string answer)
        {
            server.Dispose();
            return new RawServer(answer, () => server = ContestServer.Server.Start(Port, TextWriter.Synchronized(new StringWriter(Output))));
        }

        /// <summary>A raw HTTP answer for Replace.</summary>
        public static string Answer(string status, string body, string headers = "") =>
            "HTTP/1.1 " + status + "\n" + headers + "Content-Length: " + Encoding.UTF8.GetByteCount(body) + "\nConnection: close\n\n" + body;

        public static string LastSms(string phone)
        {
            lock (Output)
                return Regex.Matches(Output.ToString(), "SMS to " + phone + ": (\\S+)").Last().Groups[1].Value;
        }
    }

    public sealed class RawServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, Contest.Port);
        readonly Action restore;
        public readonly System.Collections.Concurrent.ConcurrentQueue<string> Requests = new System.Collections.Concurrent.ConcurrentQueue<string>();

        public RawServer(string answer, Action restore)
        {
            this.restore = restore;
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                        using (var client = listener.AcceptTcpClient())
                        using (var stream = client.GetStream())
                        {
                            var reader = new StreamReader(stream);
                            var request = reader.ReadLine();
                            string header;
                            int length = 0;
                            while (!string.IsNullOrEmpty(header = reader.ReadLine()))
                                if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                                    length = int.Parse(header.Substring(15));
                            var body = new char[length];
                            reader.ReadBlock(body, 0, length);
                            Requests.Enqueue(request + " " + new string(body));
                            var bytes = Encoding.UTF8.GetBytes(answer.Replace("\n", "\r\n"));
                            stream.Write(bytes, 0, bytes.Length);
                        }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
            restore();
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<Contest> { }

    /// <summary>One start of the app as the launcher starts it, with a settings file of its own.</summary>
    public sealed class AppRun
    {
        static int phones;
        readonly Screen screen;
        public readonly string SettingsFile = Path.Combine(Path.GetTempPath(), "a2w-tests", Guid.NewGuid() + ".json");

        /// <summary>Starts the app with these stored settings (key, value pairs).</summary>
        public AppRun(params object[] settings)
        {
            AndroidStandIn.Phone.Quit();
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            var values = new JObject();
            for (int i = 0; i < settings.Length; i += 2)
                values[(string)settings[i]] = JToken.FromObject(settings[i + 1]);
            File.WriteAllText(SettingsFile, values.ToString());
            Environment.SetEnvironmentVariable("A2W_SETTINGS_FILE", SettingsFile);
            // A new process on a phone: the cached mall logo starts empty.
            App2Win_2.Constants.LocationCustomMallLogo = null;
            screen = Screen.Start(typeof(App2Win_2.Droid.MainActivity).Assembly);
        }

        /// <summary>A phone number no other test uses.</summary>
        public static string NewPhone() => "34" + (Environment.ProcessId % 1000).ToString("000") + Interlocked.Increment(ref phones).ToString("00000");

        /// <summary>Carries out the commands; each must be understood by the screen.</summary>
        public AppRun Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                var answer = screen.Execute(command);
                Assert.True(answer == null, command + ": " + answer + "\n" + Text);
            }
            return this;
        }

        public string Answer(string command) => screen.Execute(command);

        public string Text => screen.Render();

        public string Page => Text.Split('\n')[0].Split(' ')[1];

        /// <summary>Waits for the screen to show every text.</summary>
        public AppRun Shows(params string[] texts)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (!texts.All(Text.Contains) && DateTime.UtcNow < end)
                Thread.Sleep(100);
            var text = Text;
            Assert.True(texts.All(text.Contains), "missing " + string.Join(", ", texts.Where(t => !text.Contains(t))) + " in\n" + text);
            return this;
        }

        public AppRun ShowsPage(string page)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (Page != page && DateTime.UtcNow < end)
                Thread.Sleep(100);
            Assert.True(Page == page, "not on " + page + ":\n" + Text);
            return this;
        }

        public JObject Settings => JObject.Parse(File.ReadAllText(SettingsFile));

        /// <summary>The code of the last extraction the app stored.</summary>
        public string Coupon => (string)Settings["lastextraction2"]["CouponCode"];

        /// <summary>The pages of the navigation stack, root first.</summary>
        public string[] Stack => AndroidStandIn.MainLoop.Invoke(() => App2Win_2.App.MasterNavigation.NavigationStack.Select(p => p.GetType().Name).ToArray());

        /// <summary>The assets the media players started after the first <paramref name="count"/>.</summary>
        public static string[] Played(int count) => AndroidStandIn.MainLoop.Invoke(() => Android.Media.MediaPlayer.Played.Skip(count).ToArray());

        /// <summary>Pushes a page that nothing in the app opens (ShopperLoginPage, MainDevPage).</summary>
        public AppRun Push(Func<Xamarin.Forms.Page> page)
        {
            AndroidStandIn.MainLoop.Invoke(() => App2Win_2.App.MasterNavigation.PushAsync(page()));
            return this;
        }

        /// <summary>Registers the phone from the first page through login and the SMS code; ends on HomePage.</summary>
        public AppRun Register(string phone)
        {
            Do("tap buttonPlayNow", "type entryPhoneNumber " + phone, "tap buttonSendPhone");
            ShowsPage("LoginValidatePage");
            Do("type entryRegistrationCode " + Contest.LastSms(phone), "tap buttonSendRegcode");
            return ShowsPage("HomePage");
        }

        /// <summary>Logs a shop in by its phone from the first page; ends on SelectorPage.</summary>
        public AppRun ShopperLogin(string phone)
        {
            Do("tap buttonPlayNow", "type entryPhoneNumber " + phone, "tap buttonSendPhone");
            return ShowsPage("SelectorPage");
        }

        /// <summary>On FillProfile: types a valid profile and saves it.</summary>
        public AppRun FillProfile() => Do("type entryFirstName Mario", "type entryLastName Rossi", "type entryEmail mario@example.it", "tap button");

        /// <summary>From HomePage: opens the scanner and shows it the shop's QR code.</summary>
        public AppRun Play(int shop)
        {
            Do("tap buttonPlayNow", "scan http://coupons.example/qr?s=" + shop);
            return this;
        }
    }
}
