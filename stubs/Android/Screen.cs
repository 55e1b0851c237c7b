// Stand-in for the device's display and touch screen: prints the page on top once the app is idle
// and turns the commands typed on standard input into the taps, text and keys a user would give.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;

namespace BrabeTia.Droid
{
    public class Screen
    {
        static readonly FieldInfo tappedField = typeof(TapGestureRecognizer).GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly FieldInfo clickedField = typeof(Button).GetField("Clicked", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly FieldInfo imageClickedField = typeof(ImageButton).GetField("Clicked", BindingFlags.Instance | BindingFlags.NonPublic);

        public int IdleTimeoutMs = 60000;

        static Application App => Application.Current;

        // The page on top: an open popup, else the top modal page, else the main page.
        public static Page TopPage()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
                return popups[popups.Count - 1];
            var modal = App.MainPage.Navigation.ModalStack;
            return Shown(modal.Count > 0 ? modal[modal.Count - 1] : App.MainPage);
        }

        static Page Shown(Page page)
        {
            switch (page)
            {
                case MasterDetailPage md: return md.IsPresented ? Shown(md.Master) : Shown(md.Detail);
                case NavigationPage np: return Shown(np.CurrentPage);
                case TabbedPage tp: return Shown(tp.CurrentPage ?? tp.Children.FirstOrDefault());
                default: return page;
            }
        }

        // What the renderer does when it shows a page: it appears, and its alerts reach the platform.
        static Page shown;

        static void EnablePages()
        {
            var modal = App.MainPage.Navigation.ModalStack;
            var root = modal.Count > 0 ? modal[modal.Count - 1] : App.MainPage;
            if (root != shown)
            {
                shown?.SendDisappearing();
                shown = root;
                root.SendAppearing();
            }
            var pages = new List<Page> { App.MainPage };
            pages.AddRange(modal);
            pages.AddRange(PopupNavigation.Instance.PopupStack);
            foreach (var page in pages)
                Enable(page);
        }

        static void Enable(Page page)
        {
            if (page == null)
                return;
            page.IsPlatformEnabled = true;
            if (page is MasterDetailPage md) { Enable(md.Master); Enable(md.Detail); }
            if (page is NavigationPage np) foreach (var p in np.Navigation.NavigationStack) Enable(p);
            if (page is MultiPage<Page> mp) foreach (var p in mp.Children) Enable(p);
        }

        // Runs the main thread until no handler is still running, save those waiting on an alert.
        public void WaitIdle()
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(IdleTimeoutMs);
            while (true)
            {
                EnablePages();
                if (MainLoop.RunOne(0))
                    continue;
                if (MainLoop.Running <= MainLoop.Alerts.Count && !MainLoop.RunOne(30))
                {
                    EnablePages();
                    if (MainLoop.Running <= MainLoop.Alerts.Count && !MainLoop.RunOne(0))
                        return;
                    continue;
                }
                if (DateTime.UtcNow > deadline)
                {
                    Console.WriteLine("(the app is still busy)");
                    return;
                }
                MainLoop.RunOne(50);
            }
        }

        public void Print()
        {
            var page = TopPage();
            Console.WriteLine("== " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title));
            Walk(page);
            if (UserDialogs.Instance.LoadingText != null)
                Console.WriteLine("loading: " + UserDialogs.Instance.LoadingText);
            foreach (var uri in MainLoop.OpenedUris)
                Console.WriteLine("opened: " + uri);
            MainLoop.OpenedUris.Clear();
            foreach (var error in MainLoop.Errors)
                Console.WriteLine("exception: " + error);
            MainLoop.Errors.Clear();
            foreach (var alert in MainLoop.Alerts)
                Console.WriteLine("alert: " + string.Join(" / ", new[] { alert.Title, alert.Message }.Where(t => !string.IsNullOrEmpty(t)))
                    + string.Concat(new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => " [" + b + "]")));
            Console.WriteLine();
            Console.Out.Flush();
        }

        static IEnumerable<Element> Children(Element e) => ((IElementController)e).LogicalChildren;

        static string Name(Element e) => e.StyleId ?? FieldName(e) ?? "";

        // A control that its page builds in code and keeps in a field goes by the field's name, as
        // x:Name names it in XAML.
        static string FieldName(Element e)
        {
            var page = e.Parent;
            while (page != null && !(page is Page))
                page = page.Parent;
            return page?.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(f => ReferenceEquals(f.GetValue(page), e))?.Name;
        }

        static string Handler(Delegate d) => d?.GetInvocationList().First().Method.Name ?? "";

        static string Source(ImageSource source) => (source as FileImageSource)?.File ?? source?.ToString() ?? "";

        static bool Visible(Element e) => !(e is VisualElement ve) || ve.IsVisible;

        static string LabelText(Label l) => l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;

        static IEnumerable<TapGestureRecognizer> Taps(Element e) =>
            (e as Xamarin.Forms.View)?.GestureRecognizers.OfType<TapGestureRecognizer>() ?? Enumerable.Empty<TapGestureRecognizer>();

        // The texts and images inside a view, the way a user tells it apart.
        static IEnumerable<string> Texts(Element e)
        {
            if (!Visible(e))
                yield break;
            switch (e)
            {
                case Label l when !string.IsNullOrEmpty(LabelText(l)): yield return LabelText(l); break;
                case Image i: yield return Source(i.Source); break;
                case Button b: yield return b.Text; break;
            }
            foreach (var c in Children(e))
                foreach (var t in Texts(c))
                    yield return t;
        }

        static void Walk(Element e)
        {
            if (!Visible(e))
                return;
            string name = Name(e);
            string disabled = e is VisualElement v && !v.IsEnabled ? " (disabled)" : "";
            if (Taps(e).Any())
            {
                Console.WriteLine($"tappable {TapName(e)}: {string.Join(" | ", Texts(e))}");
                return;
            }
            switch (e)
            {
                case Label l:
                    if (!string.IsNullOrEmpty(LabelText(l)))
                        Console.WriteLine("label: " + LabelText(l));
                    return;
                case InputView input:
                    Console.WriteLine($"entry {name} [{(input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder}]: {input.GetType().GetProperty("Text").GetValue(input)}{disabled}");
                    return;
                case Button b:
                    Console.WriteLine($"button {(name != "" ? name : Handler((Delegate)clickedField.GetValue(b)))}: {b.Text}{disabled}");
                    return;
                case ImageButton ib:
                    Console.WriteLine($"imagebutton {(name != "" ? name : Handler((Delegate)imageClickedField.GetValue(ib)))}: {Source(ib.Source)}{disabled}");
                    return;
                case Picker p:
                    Console.WriteLine($"picker {name}: {string.Join(" | ", p.Items)} = {(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "-")}{disabled}");
                    return;
                case RadioButton rb:
                    Console.WriteLine($"radio {name}: {rb.Content} {(rb.IsChecked ? "(x)" : "( )")}{disabled}");
                    return;
                case CheckBox cb:
                    Console.WriteLine($"checkbox {name}: {(cb.IsChecked ? "[x]" : "[ ]")}{disabled}");
                    return;
                case DatePicker dp:
                    Console.WriteLine($"date {name}: {dp.Date:yyyy-MM-dd}{disabled}");
                    return;
                case ListView lv:
                    Console.WriteLine($"list {name}:");
                    foreach (var row in Rows(lv))
                        Console.WriteLine("  row: " + string.Join(" | ", row.Item2));
                    return;
                case Map map:
                    foreach (var pin in map.Pins)
                        Console.WriteLine($"pin: {pin.Label} ({pin.Position.Latitude.ToString(CultureInfo.InvariantCulture)}, {pin.Position.Longitude.ToString(CultureInfo.InvariantCulture)})");
                    return;
                case SwipeView sv:
                    Console.WriteLine($"swipe {name}: {string.Join(" | ", SwipeItems(sv).Select(i => i.Text))}");
                    break;
            }
            foreach (var c in Children(e))
                Walk(c);
        }

        static string TapName(Element e)
        {
            var handler = Taps(e).Select(t => Handler((Delegate)tappedField.GetValue(t))).FirstOrDefault(h => h != "");
            return Name(e) != "" ? Name(e) : handler ?? "";
        }

        static IEnumerable<SwipeItem> SwipeItems(SwipeView sv) =>
            new[] { sv.LeftItems, sv.RightItems, sv.TopItems, sv.BottomItems }.Where(i => i != null).SelectMany(i => i.OfType<SwipeItem>());

        // Each row of a list: its item and the texts its template binds.
        static List<(object, List<string>)> Rows(ListView lv)
        {
            var rows = new List<(object, List<string>)>();
            if (lv.ItemsSource == null)
                return rows;
            foreach (var item in lv.ItemsSource)
            {
                var template = lv.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, lv) : lv.ItemTemplate;
                var texts = new List<string>();
                if (template?.CreateContent() is Cell cell)
                {
                    cell.BindingContext = item;
                    if (cell is ViewCell vc)
                        texts.AddRange(Texts(vc.View).Where(t => !string.IsNullOrEmpty(t) && !t.EndsWith(".png")));
                    else if (cell is TextCell tc)
                        texts.AddRange(new[] { tc.Text, tc.Detail }.Where(t => !string.IsNullOrEmpty(t)));
                }
                else
                    texts.Add(item?.ToString());
                rows.Add((item, texts));
            }
            return rows;
        }

        static IEnumerable<Element> All(Element e) =>
            Visible(e) ? new[] { e }.Concat(Children(e).SelectMany(All)) : Enumerable.Empty<Element>();

        static T Find<T>(string name, Func<T, bool> also = null) where T : Element =>
            All(TopPage()).OfType<T>().FirstOrDefault(x => Name(x) == name || (also?.Invoke(x) ?? false))
            ?? throw new ArgumentException("no such control on the screen: " + name);

        public void Execute(string line)
        {
            var parts = line.Split(' ', 2);
            string verb = parts[0], rest = parts.Length > 1 ? parts[1] : "";
            string[] args = rest.Split(' ', 2);
            switch (verb)
            {
                case "type":
                    var input = Find<InputView>(args[0], i => (i as Entry)?.Placeholder == args[0]);
                    input.GetType().GetProperty("Text").SetValue(input, args.Length > 1 ? args[1] : "");
                    break;
                case "tap":
                    Tap(rest);
                    break;
                case "pick":
                    // Sets the index without showing a picker dialog; on a device the picker opens
                    // a list and applies the choice the user taps.
                    Find<Picker>(args[0], p => p.Title == args[0]).SelectedIndex = int.Parse(args[1]);
                    break;
                case "check":
                    var box = Find<Element>(rest, x => x is RadioButton r && r.Content?.ToString() == rest);
                    if (box is RadioButton radio)
                        radio.IsChecked = true;
                    else if (box is CheckBox cb)
                        cb.IsChecked = !cb.IsChecked;
                    else
                        throw new ArgumentException("not a radio button or check box: " + rest);
                    break;
                case "date":
                    Find<DatePicker>(args[0]).Date = DateTime.ParseExact(args[1], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    break;
                case "swipe":
                    var items = SwipeItems(Find<SwipeView>(rest)).ToList();
                    if (items.Count == 0)
                        throw new ArgumentException("nothing to swipe: " + rest);
                    // Invokes the first swipe item directly; on a device the user must swipe to
                    // reveal the items and then tap one.
                    items[0].OnInvoked();
                    break;
                case "back":
                    Back();
                    break;
                case "answer":
                    var alert = MainLoop.Alerts.LastOrDefault(a => a.Accept == rest || a.Cancel == rest)
                        ?? throw new ArgumentException("no alert with the button " + rest);
                    MainLoop.Alerts.Remove(alert);
                    alert.SetResult(alert.Accept == rest);
                    break;
                default:
                    throw new ArgumentException("unknown command: " + verb);
            }
        }

        static void Tap(string what)
        {
            var all = All(TopPage()).ToList();
            foreach (var e in all)
            {
                if (e is Button b && (Name(b) == what || b.Text == what || Handler((Delegate)clickedField.GetValue(b)) == what))
                {
                    // A disabled button on a device ignores the tap silently; here a note is
                    // printed.
                    if (b.IsEnabled) b.SendClicked(); else Console.WriteLine("(the button is disabled)");
                    return;
                }
                if (e is ImageButton ib && (Name(ib) == what || Source(ib.Source) == what || Handler((Delegate)imageClickedField.GetValue(ib)) == what))
                {
                    if (ib.IsEnabled) ib.SendClicked(); else Console.WriteLine("(the button is disabled)");
                    return;
                }
            }
            var tappable = all.FirstOrDefault(e => Taps(e).Any() && (TapName(e) == what || Texts(e).Contains(what)))
                ?? all.OfType<Label>().FirstOrDefault(l => Taps(l).Any() && l.FormattedText?.Spans.Any(s => s.Text == what) == true);
            if (tappable != null)
            {
                foreach (var t in Taps(tappable).ToList())
                    t.SendTapped((Xamarin.Forms.View)tappable);
                return;
            }
            foreach (var lv in all.OfType<ListView>())
            {
                var rows = Rows(lv);
                int index = rows.FindIndex(r => r.Item2.Contains(what) || r.Item1?.ToString() == what);
                if (index >= 0)
                {
                    lv.NotifyRowTapped(index, null);
                    return;
                }
            }
            throw new ArgumentException("nothing to tap: " + what);
        }

        // The hardware back button: the page's OnBackButtonPressed, else the top page is popped.
        static void Back()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                if (!popups[popups.Count - 1].SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
                return;
            }
            var modal = App.MainPage.Navigation.ModalStack;
            var root = modal.Count > 0 ? modal[modal.Count - 1] : App.MainPage;
            if (root.SendBackButtonPressed())
                return;
            // With no modal page left, this ends the process; Android's default back on the root
            // activity finishes the activity instead of killing the process.
            if (modal.Count > 0)
                App.MainPage.Navigation.PopModalAsync();
            else
                global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
        }
    }
}
