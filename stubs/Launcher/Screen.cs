// The screen, a stand-in of the phone's display and touch: it prints the shown page as text,
// one line for each visible element that shows something or takes a touch, and carries out the
// commands tap, type, done, back, menu, scan (the camera) and location (the GPS).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using AndroidStandIn;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Forms;

namespace Launcher
{
    public class Screen
    {
        /// <summary>How long a command waits for what it names to be shown.</summary>
        static readonly TimeSpan WaitForName = TimeSpan.FromSeconds(5);

        public static Screen Start(Assembly app)
        {
            Phone.Launch(app);
            var screen = new Screen();
            screen.WaitFor(() => Platform.CurrentPage != null, TimeSpan.FromSeconds(20));
            MainLoop.WaitUntilSettled(TimeSpan.FromSeconds(10));
            return screen;
        }

        /// <summary>Carries out one command; returns what the screen says of it, or null.</summary>
        public string Execute(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return null;
            string answer;
            switch (words[0])
            {
                case "tap" when words.Length == 3 && words[1] == "LIST":
                    answer = TapRow(words[2]);
                    break;
                case "tap" when words.Length >= 2:
                    answer = Tap(string.Join(" ", words.Skip(1)));
                    break;
                case "type" when words.Length == 3:
                    // The whole text is set in one assignment, so TextChanged fires once with the
                    // full string, while typing on a phone keyboard raises it once for each
                    // character.
                    answer = OnEntry(words[1], entry => entry.Text = words[2]);
                    break;
                case "done" when words.Length == 2:
                    answer = OnEntry(words[1], entry => ((IEntryController)entry).SendCompleted());
                    break;
                case "back" when words.Length == 1:
                    answer = MainLoop.Invoke(() => { Phone.PressBack(); return (string)null; });
                    break;
                case "menu" when words.Length == 1:
                    answer = MainLoop.Invoke(() =>
                    {
                        if (!(Application.Current?.MainPage is MasterDetailPage master))
                            return "Nessun menu.";
                        master.IsPresented = !master.IsPresented;
                        return null;
                    });
                    break;
                case "scan" when words.Length >= 2:
                    answer = Scan(line.Trim().Substring(5).Trim());
                    break;
                case "location" when words.Length == 3 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                                                       && double.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon):
                    Gps.Report(lat, lon);
                    answer = null;
                    break;
                default:
                    return "Comando sconosciuto: " + line.Trim();
            }
            MainLoop.WaitUntilSettled(TimeSpan.FromSeconds(10));
            return answer;
        }

        string Tap(string name)
        {
            return OnElement(name, element =>
            {
                if (element is Button button)
                {
                    if (!button.IsEnabled)
                        return name + " non è attivo.";
                    ((IButtonController)button).SendClicked();
                    return null;
                }
                for (var view = element as View; view != null; view = view.Parent as View)
                {
                    var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (taps.Count > 0)
                    {
                        taps.ForEach(tap => tap.SendTapped(view));
                        return null;
                    }
                }
                return name + " non risponde al tocco.";
            });
        }

        string TapRow(string number)
        {
            if (!int.TryParse(number, out var row))
                return "Riga non valida: " + number;
            return OnElement(null, element =>
            {
                var list = (ListView)element;
                var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                if (row < 1 || row > cells.Count)
                    return "La lista non ha la riga " + row + ".";
                list.NotifyRowTapped(row - 1, cells[row - 1]);
                return null;
            }, element => element is ListView list && ((ITemplatedItemsView<Cell>)list).TemplatedItems.Count >= row);
        }

        string OnEntry(string name, Action<Entry> act)
        {
            return OnElement(name, element =>
            {
                if (!(element is Entry entry))
                    return name + " non è un campo di testo.";
                if (!entry.IsEnabled)
                    return name + " non è attivo.";
                act(entry);
                return null;
            });
        }

        /// <summary>The camera sees a QR code: the shown scanner gets it while it scans and analyzes.</summary>
        string Scan(string text)
        {
            return OnElement(null, element =>
            {
                var scanner = (ZXingScannerView)element;
                if (!scanner.IsScanning || !scanner.IsAnalyzing)
                    return "Lo scanner non sta analizzando.";
                scanner.RaiseScanResult(new ZXing.Result(text, null, null, ZXing.BarcodeFormat.QR_CODE));
                return null;
            }, element => element is ZXingScannerView);
        }

        /// <summary>Finds what a command names, waiting a few seconds for it to be shown, and acts on it on the main thread.</summary>
        string OnElement(string name, Func<Element, string> act, Func<Element, bool> match = null)
        {
            match = match ?? (element => Matches(element, name));
            string answer = null;
            var found = WaitFor(() =>
            {
                // An open menu covers the page: only its entries take a touch.
                var element = Shown().Where(shown => Platform.OpenMenu == null || Visible(Platform.OpenMenu).Contains(shown)).FirstOrDefault(match);
                if (element == null)
                    return false;
                answer = act(element);
                return true;
            }, WaitForName);
            if (!found)
                return name == null ? "Niente del genere sullo schermo." : "Non trovo sullo schermo: " + name;
            return answer;
        }

        bool WaitFor(Func<bool> condition, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (true)
            {
                if (MainLoop.Invoke(condition))
                    return true;
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(100);
            }
        }

        Dictionary<Element, string> names = new Dictionary<Element, string>();

        /// <summary>The visible elements of the shown page, then of the open menu.</summary>
        IEnumerable<Element> Shown()
        {
            names = new Dictionary<Element, string>();
            var pages = new[] { Platform.CurrentPage, Platform.OpenMenu }.Where(page => page != null).ToList();
            foreach (var page in pages)
                for (var type = page.GetType(); type != typeof(Page); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (field.GetValue(page) is Element element && !names.ContainsKey(element))
                            names[element] = field.Name;
            return pages.SelectMany(page => Visible(page));
        }

        static IEnumerable<Element> Visible(Element element)
        {
            // An element counts as shown when it and all its ancestors have IsVisible set; size,
            // position, scrolling and overlap by other views are not checked, unlike a real
            // display, where a view that is off screen or covered can be neither seen nor touched.
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return element;
            // The cells of a ListView are not walked, so a button or label inside a row cannot be
            // found by name here, though a phone lets it be touched; a row can only be tapped as a
            // whole, through "tap LIST n".
            if (element is ListView)
                yield break;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                foreach (var shown in Visible(child))
                    yield return shown;
        }

        bool Matches(Element element, string name)
        {
            if (names.TryGetValue(element, out var field) && field == name)
                return true;
            var text = (element as Label)?.Text ?? (element as Button)?.Text;
            return text != null && text.Trim() == name;
        }

        /// <summary>The shown page as text.</summary>
        public string Render()
        {
            return MainLoop.Invoke(() =>
            {
                var page = Platform.CurrentPage;
                var text = new StringBuilder();
                foreach (var element in Shown())
                {
                    if (element is Page shownPage)
                    {
                        text.AppendLine((shownPage == page ? "== " : "== menu: ") + shownPage.GetType().Name + (string.IsNullOrEmpty(shownPage.Title) ? "" : " \"" + shownPage.Title + "\"") + " ==");
                        continue;
                    }
                    var shows = Describe(element);
                    if (shows == null)
                        continue;
                    names.TryGetValue(element, out var name);
                    text.AppendLine("  " + (name != null ? name + ": " : "") + element.GetType().Name + shows);
                }
                return text.ToString().TrimEnd();
            });
        }

        static string Describe(Element element)
        {
            bool touch = element is View view && view.GestureRecognizers.Count > 0;
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text) || touch:
                    return " \"" + label.Text?.Replace("\n", "\\n") + "\"";
                case Button button:
                    return " [" + button.Text + "]" + (button.IsEnabled ? "" : " (non attivo)");
                case Entry entry:
                    return string.IsNullOrEmpty(entry.Text) ? " (" + entry.Placeholder + ")" : " \"" + (entry.IsPassword ? new string('*', entry.Text.Length) : entry.Text) + "\"" + (entry.IsEnabled ? "" : " (non attivo)");
                case Image image when image.Source != null || touch:
                    return " " + Source(image.Source);
                case WebView web:
                    return " " + (web.Source as UrlWebViewSource)?.Url;
                case ListView list:
                    var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems.Select((cell, i) => "\n    " + (i + 1) + ". " + ((cell as TextCell)?.Text + " | " + (cell as TextCell)?.Detail));
                    return " (" + rows.Count() + " righe)" + string.Concat(rows);
                case ZXingScannerView scanner:
                    return scanner.IsScanning && scanner.IsAnalyzing ? " (inquadra)" : " (fermo)";
                case App2Win_2.CustomControls.AtwVideoView video:
                    return " (video " + video.LocalVideo + ")";
                default:
                    return touch ? " (tocca)" : null;
            }
        }

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                case null:
                    return "(nessuna immagine)";
                default:
                    return "(immagine scaricata)";
            }
        }
    }
}
