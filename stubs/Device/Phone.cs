// Stand-in for the Android phone and the Xamarin.Forms renderer: starts the app as Android does, shows the screen as
// text and takes the user's touches as typed commands (see ../../README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.OS;
using DevExpress.XamarinAndroid.Grid;
using DevExpress.XamarinForms.CollectionView;
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.DataGrid.Android;
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.Navigation;
using DevExpress.XamarinForms.Popup;
using Microcharts.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Forms;

namespace Phone
{
    public class Phone
    {
        static readonly StringBuilder log = new StringBuilder();
        static readonly HttpClient client = new HttpClient();
        static readonly FieldInfo innerEffect = typeof(RoutingEffect).GetField("Inner", BindingFlags.Instance | BindingFlags.NonPublic);
        static Dictionary<string, Type> exportedEffects;

        readonly Looper looper = Looper.MainLooper;
        readonly global::Android.Content.Context context = global::Android.App.Application.Context;
        readonly ConditionalWeakTable<Element, global::Android.Views.View> nativeViews = new ConditionalWeakTable<Element, global::Android.Views.View>();
        readonly ConditionalWeakTable<WebView, Tuple<string, string>> webPages = new ConditionalWeakTable<WebView, Tuple<string, string>>();
        AlertArguments alert;
        Page shown;

        static Phone()
        {
            Console.SetOut(new Tee(Console.Out));
        }

        class Node
        {
            public string Text;
            public Element Element;
            public Element Tap;
        }

        // What the user's commands since the mark printed: toasts, opened addresses and screens.
        public static string Printed(int mark)
        {
            lock (log)
                return log.ToString(mark, log.Length - mark);
        }

        public static int Mark
        {
            get { lock (log) return log.Length; }
        }

        public global::Android.Views.View NativeView(Element element) => nativeViews.TryGetValue(element, out var view) ? view : null;

        // Android starts the launcher activity of the installed app.
        public string Start()
        {
            var mark = Mark;
            looper.Prepare();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => alert = args);
            var launcher = Directory.GetFiles(AppContext.BaseDirectory, "*.dll").SelectMany(TypesIn)
                .First(t => t.GetCustomAttribute<global::Android.App.ActivityAttribute>()?.MainLauncher == true);
            var activity = Activator.CreateInstance(launcher);
            // Only OnCreate runs, with a null saved state as on a fresh start; Android would go on
            // to call OnStart and OnResume, which nothing here calls.
            launcher.GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(activity, new object[] { null });
            Settle();
            Console.Write(Screen());
            return Printed(mark);
        }

        static IEnumerable<Type> TypesIn(string path)
        {
            try
            {
                return Assembly.Load(AssemblyName.GetAssemblyName(path)).GetTypes();
            }
            catch (Exception)
            {
                return Type.EmptyTypes;
            }
        }

        // The calling thread is the app's main thread; what was done to the app since the last command comes on screen first.
        public string Run(string command)
        {
            var mark = Mark;
            looper.Prepare();
            Settle();
            Console.WriteLine("> " + command);
            var words = command.Split(' ', 2);
            var rest = words.Length > 1 ? words[1] : "";
            var args = rest.Split(' ', 2);
            try
            {
                switch (words[0])
                {
                    case "tap":
                        Tap(Find(rest));
                        break;
                    case "type":
                        var editor = Find(args[0]).Element;
                        editor.GetType().GetProperty("Text").SetValue(editor, args.Length > 1 ? args[1] : "");
                        break;
                    case "enter":
                        Invoke(Find(rest).Element, "SendCompleted");
                        break;
                    case "clear":
                        Invoke(Find(rest).Element, "SendClearIconClicked");
                        break;
                    case "refresh":
                        Invoke(Find(rest).Element, "PullToRefresh");
                        break;
                    case "select":
                        var last = rest.LastIndexOf(' ');
                        Select(Find(rest.Substring(0, last)).Element, int.Parse(rest.Substring(last + 1)) - 1);
                        break;
                    case "menu":
                        ((FlyoutPage)Application.Current.MainPage).IsPresented = true;
                        break;
                    case "back":
                        if (!Application.Current.MainPage.SendBackButtonPressed())
                            Console.WriteLine("(the app is closed)");
                        break;
                    case "scan":
                        var camera = (ZXingScannerView)Render().First(n => n.Element is ZXingScannerView).Element;
                        Task.Run(() => camera.RaiseScanResult(new ZXing.Result(rest, null, null, ZXing.BarcodeFormat.QR_CODE))).Wait();
                        break;
                    case "yes":
                    case "no":
                        var answered = alert;
                        alert = null;
                        answered.SetResult(words[0] == "yes");
                        break;
                    default:
                        Console.WriteLine("unknown command: " + command);
                        break;
                }
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is InvalidCastException || ex is NullReferenceException || ex is FormatException || ex is ArgumentOutOfRangeException)
            {
                Console.WriteLine("cannot: " + command);
            }
            catch (TargetInvocationException ex)
            {
                Console.WriteLine("crash: " + ex.InnerException.Message);
            }
            Settle();
            Console.Write(Screen());
            return Printed(mark);
        }

        static void Invoke(Element element, string method) => element.GetType().GetMethod(method, Type.EmptyTypes).Invoke(element, null);

        /// <summary>
        /// Unlike Android's main looper, which keeps running, queued work runs only around each
        /// command. The loop ends once nothing is pending or an alert awaits an answer, and gives
        /// up after 60 seconds. Each pass that finds no work ready also shows the current page
        /// before checking again.
        /// </summary>
        void Settle()
        {
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (DateTime.UtcNow < deadline)
            {
                if (RunOne(TimeSpan.Zero))
                    continue;
                Show();
                if (RunOne(TimeSpan.Zero))
                    continue;
                if (alert != null || looper.PendingOperations == 0)
                    break;
                RunOne(TimeSpan.FromMilliseconds(50));
            }
        }

        // What the app's code throws on the main thread would close it on a phone; here it is printed.
        bool RunOne(TimeSpan timeout)
        {
            try
            {
                return looper.RunOne(timeout);
            }
            catch (Exception ex)
            {
                Console.WriteLine("crash: " + (ex.InnerException ?? ex).Message);
                return true;
            }
        }

        static Page Leaf(Page page) =>
            page is FlyoutPage flyout ? Leaf(flyout.Detail) : page is NavigationPage navigation ? Leaf(navigation.CurrentPage) : page;

        // As a renderer does: the page that comes on screen is enabled and appears, the one it replaces disappears.
        void Show()
        {
            var root = Application.Current?.MainPage;
            if (root == null)
                return;
            var page = Leaf(root.Navigation.ModalStack.LastOrDefault() ?? root);
            for (Element e = page; e is Page p; e = e.Parent)
                p.IsPlatformEnabled = true;
            if (root is FlyoutPage menu)
                menu.Flyout.IsPlatformEnabled = true;
            if (page != shown)
            {
                var old = shown;
                shown = page;
                old?.SendDisappearing();
                page.SendAppearing();
            }
            Render();
        }

        IEnumerable<Page> Pages()
        {
            if (Application.Current.MainPage is FlyoutPage menu && menu.IsPresented)
                yield return menu.Flyout;
            yield return shown;
        }

        List<Node> Render() => Pages().SelectMany(Render).ToList();

        List<Node> Render(Page page)
        {
            var nodes = new List<Node>();
            if (NavigationPage.GetTitleView(page) is View title)
                Render(title, nodes, null);
            foreach (var item in page.ToolbarItems)
                nodes.Add(new Node { Text = "[" + item.Text + "]", Element = item });
            if (page is ContentPage content && content.Content != null)
                Render(content.Content, nodes, null);
            return nodes;
        }

        string Screen()
        {
            if (shown == null)
                return "";
            var sb = new StringBuilder();
            sb.AppendLine("== " + (shown.Title ?? shown.GetType().Name) + " ==");
            foreach (var page in Pages())
            {
                if (page != shown)
                    sb.AppendLine("-- menu --");
                foreach (var node in Render(page))
                    sb.AppendLine(node.Text);
                if (page != shown)
                    sb.AppendLine("-- --");
            }
            if (alert != null)
                sb.AppendLine($"alert: {alert.Title}: {alert.Message} [{alert.Accept}] [{alert.Cancel}]");
            return sb.ToString();
        }

        /// <summary>
        /// Instead of drawing pixels, each visible element becomes lines of text. An invisible
        /// element and everything under it are skipped, known controls print a one-line summary,
        /// and other elements are walked through their logical children.
        /// </summary>
        void Render(Element element, List<Node> nodes, Element tap)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            AttachEffects(element);
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                tap = view;
            void Add(string text) => nodes.Add(new Node { Text = text, Element = element, Tap = tap });
            switch (element)
            {
                case Label label:
                    var spans = label.FormattedText?.Spans;
                    var text = spans != null ? string.Concat(spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrEmpty(text))
                        nodes.Add(new Node { Text = text, Element = label, Tap = spans?.FirstOrDefault(s => s.GestureRecognizers.Count > 0) ?? tap });
                    return;
                case Button button:
                    Add("[" + button.Text + "]");
                    return;
                case SimpleButton button:
                    Add("[" + button.Text + "]");
                    return;
                case ImageButton button when button.Source is FileImageSource file:
                    Add("[" + file.File + "]");
                    return;
                case ComboBoxEdit combo:
                    var items = combo.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                    Add($"{combo.LabelText}: {Member(combo.SelectedItem, combo.DisplayMember)} ({items.Count} items)");
                    return;
                case TextEdit edit:
                    Add(Editor(edit.LabelText ?? edit.PlaceholderText, edit.Text, edit.HasError, edit.ErrorText));
                    return;
                case PasswordEdit edit:
                    Add(Editor(edit.LabelText ?? edit.PlaceholderText, edit.Text == null ? null : new string('*', edit.Text.Length), edit.HasError, edit.ErrorText));
                    return;
                case InputView input:
                    Add((input.Placeholder ?? "text") + ": " + input.Text);
                    return;
                case ProgressBar progress:
                    Add($"[progress {progress.Progress:P0}]");
                    return;
                case WebView web:
                    Load(web);
                    Add(webPages.TryGetValue(web, out var page) ? "web: " + page.Item2 : "web: (blank)");
                    return;
                case ChartView chart:
                    Add("chart: " + string.Join(", ", chart.Chart?.Entries.Select(e => e.Label + " " + e.ValueLabel) ?? Enumerable.Empty<string>()));
                    return;
                case ZXingScannerView camera:
                    Add(camera.IsScanning ? "[camera: scanning]" : "[camera]");
                    return;
                case Image image when image.Source is UriImageSource uri:
                    Add("image: " + uri.Uri);
                    return;
                case DataGridView grid:
                    RenderGrid(grid, Add);
                    return;
                case TabView tabs:
                    Add(string.Join(" ", tabs.Items.Select((t, i) => i == tabs.SelectedItemIndex ? "[" + t.HeaderText + "]*" : "[" + t.HeaderText + "]")));
                    if (tabs.SelectedItemIndex >= 0 && tabs.SelectedItemIndex < tabs.Items.Count)
                        Render(tabs.Items[tabs.SelectedItemIndex].Content, nodes, tap);
                    return;
                case DXPopup popup:
                    if (popup.IsOpen && popup.Content != null)
                    {
                        Add("popup:");
                        Render(popup.Content, nodes, tap);
                    }
                    return;
                case CarouselView carousel:
                    var banners = carousel.ItemsSource?.Cast<object>().ToList();
                    if (banners?.Count > 0)
                        RenderItem(carousel, carousel.ItemTemplate, banners[Math.Min(carousel.Position, banners.Count - 1)], nodes, tap);
                    return;
                case ItemsView list:
                    RenderItems(list, list.ItemsSource, list.ItemTemplate, list.EmptyView as View, nodes, tap);
                    return;
                case DXCollectionView list:
                    if (list.IsRefreshing)
                        Add("(refreshing)");
                    RenderItems(list, list.ItemsSource, list.ItemTemplate, null, nodes, tap);
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Render(child, nodes, tap);
        }

        static string Editor(string label, string text, bool hasError, string error) =>
            $"{label}: {text}" + (hasError ? $" (error: {error})" : "");

        static string Member(object item, string member) =>
            item == null ? "" : string.IsNullOrEmpty(member) ? item.ToString() : item.GetType().GetProperty(member)?.GetValue(item)?.ToString();

        /// <summary>
        /// Unlike a recycling list, every item is built from its template, including ones that
        /// would be off screen. Each item's lines join into one numbered row, and the row's tap
        /// target is the first tap gesture found inside it.
        /// </summary>
        void RenderItems(View list, IEnumerable source, DataTemplate template, View empty, List<Node> nodes, Element tap)
        {
            var items = source?.Cast<object>().ToList() ?? new List<object>();
            if (items.Count == 0 && empty != null)
                Render(empty, nodes, tap);
            for (var i = 0; i < items.Count; i++)
            {
                var row = new List<Node>();
                var view = RenderItem(list, template, items[i], row, tap);
                nodes.Add(new Node { Text = $"{i + 1}. " + string.Join(" | ", row.Select(n => n.Text)), Element = view, Tap = row.Select(n => n.Tap).FirstOrDefault(t => t != null && t != tap) });
            }
        }

        View RenderItem(View list, DataTemplate template, object item, List<Node> nodes, Element tap)
        {
            var view = (template is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : template)?.CreateContent() as View
                ?? new Label { Text = item?.ToString() };
            view.Parent = list;
            view.BindingContext = item;
            Render(view, nodes, tap);
            return view;
        }

        // As the Android renderer does: the native grid's model built by ModelFactory gives the captions and cells.
        void RenderGrid(DataGridView grid, Action<string> add)
        {
            var native = new GridControl(context);
            ModelFactory.UpdateSettings(grid, native, context);
            var columns = native.Model.Columns;
            add(string.Join(" | ", columns.Select(c => c.Caption)));
            var data = native.Model.DataProvider;
            for (var row = 0; row < data.RowCount; row++)
                add(string.Join(" | ", columns.Select(c => Convert.ToString(data.GetCellValue(row, c.FieldName)).Replace("\n", " "))));
        }

        /// <summary>
        /// Unlike a renderer, which gives every element its own native control, only elements
        /// carrying effects get one here: a bare View, or an ImageView for an Image. It is made
        /// once per element and kept weakly, so NativeView can hand it to code that asks.
        /// </summary>
        void AttachEffects(Element element)
        {
            if (element.Effects.Count == 0 || nativeViews.TryGetValue(element, out _))
                return;
            var native = element is Image ? new global::Android.Widget.ImageView(context) : new global::Android.Views.View(context);
            nativeViews.Add(element, native);
            foreach (var effect in element.Effects)
            {
                var id = ((effect as RoutingEffect != null ? innerEffect.GetValue(effect) : effect) as Effect)?.ResolveId;
                if (id != null && ExportedEffects().TryGetValue(id, out var type))
                    ((PlatformEffect)Activator.CreateInstance(type)).Attach(element, native);
            }
        }

        static Dictionary<string, Type> ExportedEffects()
        {
            if (exportedEffects != null)
                return exportedEffects;
            exportedEffects = new Dictionary<string, Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var attributes = assembly.GetCustomAttributesData();
                var group = attributes.FirstOrDefault(a => a.AttributeType == typeof(ResolutionGroupNameAttribute))?.ConstructorArguments[0].Value;
                foreach (var export in attributes.Where(a => a.AttributeType == typeof(ExportEffectAttribute)))
                    exportedEffects[group + "." + export.ConstructorArguments[1].Value] = (Type)export.ConstructorArguments[0].Value;
            }
            return exportedEffects;
        }

        /// <summary>
        /// Unlike an Android WebView, which renders the page and runs its scripts, this fetches the
        /// address with HttpClient and keeps only the page text, with tags and script and style
        /// blocks stripped and whitespace collapsed. A failed fetch shows the exception message and
        /// reports Failure. The address is fetched again only when Source changes.
        /// </summary>
        void Load(WebView web)
        {
            var url = (web.Source as UrlWebViewSource)?.Url;
            if (url == null || webPages.TryGetValue(web, out var loaded) && loaded.Item1 == url)
                return;
            var controller = (IWebViewController)web;
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
            controller.SendNavigating(navigating);
            if (navigating.Cancel)
                return;
            string text;
            var result = WebNavigationResult.Success;
            try
            {
                var html = client.GetStringAsync(url).GetAwaiter().GetResult();
                html = Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>|<[^>]+>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                text = Regex.Replace(WebUtility.HtmlDecode(html), "\\s+", " ").Trim();
            }
            catch (Exception ex)
            {
                text = ex.Message;
                result = WebNavigationResult.Failure;
            }
            webPages.AddOrUpdate(web, Tuple.Create(url, text));
            controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url, result));
        }

        // A field of the page (x:Name) or a visible text; a finger reaches no disabled element.
        Node Find(string name)
        {
            var nodes = Render();
            var node = Pages().Select(p => p.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(p))
                .OfType<Element>().Select(e => nodes.FirstOrDefault(n => n.Element == e) ?? new Node { Element = e }).FirstOrDefault()
                ?? nodes.FirstOrDefault(n => n.Text == name || n.Text == "[" + name + "]" || n.Element is View && Label(n.Element) == name)
                ?? nodes.First(n => n.Text.Contains(name));
            if (node.Element is VisualElement visual && !visual.IsEnabled)
                throw new InvalidOperationException();
            return node;
        }

        static string Label(Element element) =>
            element.GetType().GetProperty("LabelText")?.GetValue(element) as string ?? (element as InputView)?.Placeholder;

        /// <summary>
        /// Unlike a real touch, which is hit-tested by position, this goes straight to the found
        /// node. A tap gesture wins, and for a Span the sender is the element two levels up.
        /// Otherwise the touch becomes a button click, a toolbar item activation, or a SendClicked
        /// method found by reflection.
        /// </summary>
        void Tap(Node node)
        {
            var target = node.Tap ?? node.Element;
            var gesture = (target as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault()
                ?? (target as Span)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (gesture != null)
                gesture.SendTapped(target as View ?? (View)target.Parent?.Parent);
            else if (target is Button button)
                button.SendClicked();
            else if (target is ImageButton image)
                image.SendClicked();
            else if (target is ToolbarItem item)
                ((IMenuItemController)item).Activate();
            else
                Invoke(target, "SendClicked");
        }

        static void Select(Element element, int index)
        {
            switch (element)
            {
                case SelectableItemsView list:
                    list.SelectedItem = list.ItemsSource.Cast<object>().ElementAt(index);
                    break;
                case ComboBoxEdit combo:
                    combo.SelectedItem = combo.ItemsSource.Cast<object>().ElementAt(index);
                    break;
                case TabView tabs:
                    tabs.SelectedItemIndex = index;
                    break;
            }
        }

        class Tee : TextWriter
        {
            readonly TextWriter console;

            public Tee(TextWriter console)
            {
                this.console = console;
            }

            public override Encoding Encoding => console.Encoding;

            public override void Write(char value)
            {
                lock (log)
                    log.Append(value);
                console.Write(value);
            }

            public override void Write(string value)
            {
                lock (log)
                    log.Append(value);
                console.Write(value);
            }
        }
    }
}
