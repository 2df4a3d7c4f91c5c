// Stand-in for the phone (an Android device running Xamarin.Forms.Platform.Android): the display and the touch
// screen as text. Render() prints the top dialog, else an open photo browser, else the top popup, else the top modal page, else the shown page,
// numbering each visible element; Handle() takes `N text`, `N`, `N M`, `back`, `menu` and acts as a touch would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public class Screen
    {
        /// <summary>One numbered element of the last print and what a touch on it does.</summary>
        private class Item
        {
            public Action Tap;
            public Action<string> Type;
            public Action<int> Pick;
        }

        private List<Item> items = new List<Item>();
        private StringBuilder text;
        private Dictionary<object, string> names = new Dictionary<object, string>();

        /// <summary>The page on screen: the top popup, else the top modal page, else the shown page (the flyout while it is open).</summary>
        public static Page TopPage()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
                return popups[popups.Count - 1];
            var main = Application.Current?.MainPage;
            if (main == null)
                return null;
            var modals = main.Navigation.ModalStack;
            Page page = modals.Count > 0 ? modals[modals.Count - 1] : main;
            while (true)
            {
                switch (page)
                {
                    case FlyoutPage f: page = f.IsPresented ? f.Flyout : f.Detail; continue;
                    case NavigationPage n: page = n.CurrentPage; continue;
                    case TabbedPage t when t.CurrentPage != null: page = t.CurrentPage; continue;
                    case CarouselPage c when c.CurrentPage != null: page = c.CurrentPage; continue;
                }
                return page;
            }
        }

        public void Print() => Console.Write(Render());

        public string Render()
        {
            items.Clear();
            text = new StringBuilder();
            if (Platform.PendingDialog != null)
            {
                RenderDialog(Platform.PendingDialog);
                return text.ToString();
            }
            if (OpenPhotoBrowser() is object browser)
            {
                RenderPhotoBrowser(browser);
                return text.ToString();
            }
            var page = TopPage();
            if (page == null)
                return "(no page)\n";
            names = Names(page);
            text.Append("==== ").Append(string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title + " (" + page.GetType().Name + ")").Append(" ====\n");
            for (var e = page.Parent; e != null; e = e.Parent)
            {
                if (e is MultiPage<Page> tabs)
                    foreach (var tab in tabs.Children)
                        Add("tab " + tab.Title + (tab == tabs.CurrentPage ? " (shown)" : ""), tap: () => tabs.CurrentPage = tab);
            }
            for (Element e = page; e != null; e = e.Parent)
            {
                if (e is Page p)
                    foreach (var t in p.ToolbarItems)
                        Add("toolbar " + (string.IsNullOrEmpty(t.Text) ? "icon " + (ImageName(t.IconImageSource) ?? "(none)") : t.Text), tap: () => ((IMenuItemController)t).Activate());
            }
            if (page is ContentPage content)
                Walk(content.Content, false);
            return text.ToString();
        }

        private void RenderDialog(object dialog)
        {
            switch (dialog)
            {
                case AlertArguments a:
                    text.Append("==== Alert: ").Append(a.Title).Append(" ====\n").Append(a.Message).Append('\n');
                    Add("button " + a.Accept, tap: () => Platform.Answer(true));
                    if (a.Cancel != null)
                        Add("button " + a.Cancel, tap: () => Platform.Answer(false));
                    break;
                case ActionSheetArguments s:
                    text.Append("==== Action sheet: ").Append(s.Title).Append(" ====\n");
                    foreach (var b in new[] { s.Destruction }.Concat(s.Buttons ?? Enumerable.Empty<string>()).Append(s.Cancel).Where(b => b != null))
                        Add("button " + b, tap: () => Platform.Answer(b));
                    break;
                case Picker picker:
                    text.Append("==== ").Append(picker.Title).Append(" ====\n");
                    for (var i = 0; i < picker.Items.Count; i++)
                    {
                        var index = i;
                        Add(picker.Items[i] + (i == picker.SelectedIndex ? " (selected)" : ""), tap: () => Platform.Answer(index));
                    }
                    break;
                case DatePicker date:
                    text.Append("==== Date ====\n");
                    Add("date " + date.Date.ToString("yyyy-MM-dd") + " (type a date, e.g. 1 2026-12-31)", type: t => Platform.Answer(t));
                    Add("button OK", tap: () => Platform.Answer(date.Date.ToString("yyyy-MM-dd")));
                    Add("button Cancel", tap: () => Platform.Answer(null));
                    break;
                case TimePicker time:
                    text.Append("==== Time ====\n");
                    Add("time " + time.Time + " (type a time, e.g. 1 14:30)", type: t => Platform.Answer(t));
                    Add("button OK", tap: () => Platform.Answer(time.Time.ToString()));
                    Add("button Cancel", tap: () => Platform.Answer(null));
                    break;
                case PromptArguments p:
                    text.Append("==== Prompt: ").Append(p.Title).Append(" ====\n").Append(p.Message).Append('\n');
                    Add("entry \"" + p.Placeholder + "\"", type: t => Platform.Answer(t));
                    Add("button " + p.Cancel, tap: () => Platform.Answer(null));
                    break;
            }
        }

        /// <summary>The Stormlion.PhotoBrowser stand-in's open browser (full screen over the app), if any.</summary>
        private static object OpenPhotoBrowser() =>
            Type.GetType("Stormlion.PhotoBrowser.PhotoBrowser, Stormlion.PhotoBrowser")?.GetField("openBrowser", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);

        /// <summary>The browser's photos, each with its action (share) button, and its close button.</summary>
        private void RenderPhotoBrowser(object browser)
        {
            text.Append("==== Photo browser ====\n");
            var photos = ((IEnumerable)Prop(browser, "Photos")).Cast<object>().ToList();
            for (var i = 0; i < photos.Count; i++)
            {
                var index = i;
                Add("photo " + Prop(photos[i], "Title") + " " + Prop(photos[i], "URL") + " (tap: share button)", tap: () => ((Action<int>)Prop(browser, "ActionButtonPressed"))?.Invoke(index));
            }
            Add("button Close", tap: ClosePhotoBrowser);
        }

        private static void ClosePhotoBrowser() => OpenPhotoBrowser()?.GetType().GetMethod("Close").Invoke(null, null);

        /// <summary>Acts on one typed line; false means quit.</summary>
        public bool Handle(string line)
        {
            line = line.Trim();
            if (line == "quit")
                return false;
            if (line == "back")
                Back();
            else if (line == "menu")
                Menu();
            else if (line.Length > 0)
                Touch(line);
            return true;
        }

        private void Touch(string line)
        {
            var space = line.IndexOf(' ');
            var head = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? null : line.Substring(space + 1);
            if (!int.TryParse(head, out var n) || n < 1 || n > items.Count)
            {
                Console.WriteLine("? type N, N text, N M, back, menu or quit");
                return;
            }
            var item = items[n - 1];
            // Any exception a touch raises is printed as a crash line and the loop goes on reading
            // input, unlike an Android device, where an exception left unhandled in a UI event
            // ends the app.
            try
            {
                if (rest == null)
                {
                    if (item.Tap != null) item.Tap(); else Console.WriteLine("? element " + n + " does nothing on a tap");
                }
                else if (item.Pick != null && int.TryParse(rest, out var m))
                    item.Pick(m - 1);
                else if (item.Type != null)
                    item.Type(rest == "\"\"" ? "" : rest);
                else
                    Console.WriteLine("? element " + n + " takes no text");
            }
            catch (Exception ex)
            {
                Console.WriteLine("[Crash] " + ex);
            }
        }

        /// <summary>The Android back key: closes a dialog or popup, else goes to the page (which pops when unhandled).</summary>
        public static void Back()
        {
            if (Platform.PendingDialog != null)
            {
                Platform.Answer(null);
                return;
            }
            if (OpenPhotoBrowser() != null)
            {
                ClosePhotoBrowser();
                return;
            }
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                var popup = popups[popups.Count - 1];
                if (!popup.SendBackButtonPressed())
                    PopupNavigation.Instance.RemovePageAsync(popup);
                return;
            }
            var main = Application.Current.MainPage;
            var modals = main.Navigation.ModalStack;
            var top = modals.Count > 0 ? modals[modals.Count - 1] : main;
            // With no modal page and a page that does not handle the key, the app here keeps
            // running and only a message is printed, unlike Android, where the activity's own back
            // handling then closes the app.
            if (!top.SendBackButtonPressed())
            {
                if (modals.Count > 0)
                    main.Navigation.PopModalAsync();
                else
                    Console.WriteLine("[Back] nothing to go back to; the app would close");
            }
        }

        /// <summary>The flyout (menu) of the shown page: opens it when closed, closes it when open.</summary>
        public static void Menu()
        {
            var page = Platform.ShownPage() ?? TopPage();
            for (Element e = page; e != null; e = e.Parent)
            {
                if (e is FlyoutPage f) // a MasterDetailPage too
                {
                    f.IsPresented = !f.IsPresented;
                    return;
                }
            }
            Console.WriteLine("? this page has no menu");
        }

        #region Elements

        private void Add(string label, Action tap = null, Action<string> type = null, Action<int> pick = null, int indent = 0)
        {
            items.Add(new Item { Tap = tap, Type = type, Pick = pick });
            text.Append(new string(' ', indent * 4)).Append('[').Append(items.Count).Append("] ").Append(label).Append('\n');
        }

        private void Walk(Element e, bool inTap, int indent = 0)
        {
            if (e == null || e is VisualElement ve && !ve.IsVisible)
                return;
            if (e is View tappable && tappable.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                var summary = Summary(e);
                var parameter = TapParameter(tappable);
                Add("tap: " + summary + (parameter == null || summary.IndexOf(parameter, StringComparison.OrdinalIgnoreCase) >= 0 ? "" : " (" + parameter + ")"), tap: () => TapGestures(tappable), indent: indent);
                inTap = true;
            }
            switch (e)
            {
                case Label l:
                    if (!inTap && !string.IsNullOrWhiteSpace(LabelText(l)))
                        Add(LabelText(l), indent: indent);
                    return;
                case Entry _:
                case Editor _:
                case SearchBar _:
                    AddInput((InputView)e, indent);
                    return;
                case Button b:
                    // a see-through button laid over a picture in the same grid cell (e.g. a bus seat) shows that picture
                    var under = b.BackgroundColor == Color.Transparent && b.Parent is Grid cell
                        ? cell.Children.OfType<Image>().FirstOrDefault(i => Grid.GetRow(i) == Grid.GetRow(b) && Grid.GetColumn(i) == Grid.GetColumn(b)) : null;
                    Add("button " + (string.IsNullOrEmpty(b.Text) ? "image " + ImageName(b.ImageSource) : b.Text) + (under != null ? " (on image " + ImageName(under.Source) + ")" : "")
                        + (b.IsEnabled ? "" : " (disabled)"), tap: b.SendClicked, indent: indent);
                    return;
                case ImageButton ib:
                    Add("button " + ib.Source, tap: ib.SendClicked, indent: indent);
                    return;
                case Picker p:
                    Add("picker " + p.Title + ": " + (p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "(none)")
                        + " | " + string.Join(" | ", p.Items.Select((s, i) => (i + 1) + " " + s)), tap: () => p.Focus(), pick: i =>
                        {
                            Platform.SetFocus(p, true);
                            p.SelectedIndex = i;
                            Platform.SetFocus(p, false);
                        }, indent: indent);
                    return;
                case Switch s:
                    Add("switch " + (s.IsToggled ? "on" : "off"), tap: () => s.IsToggled = !s.IsToggled, indent: indent);
                    return;
                case CheckBox c:
                    Add("checkbox " + (c.IsChecked ? "[x]" : "[ ]"), tap: () => c.IsChecked = !c.IsChecked, indent: indent);
                    return;
                case RadioButton r:
                    Add("radio " + (r.IsChecked ? "(o) " : "( ) ") + r.Content, tap: () => r.IsChecked = true, indent: indent);
                    return;
                case DatePicker d:
                    Add("date " + d.Date.ToString(string.IsNullOrEmpty(d.Format) ? "d" : d.Format), tap: () => d.Focus(), type: t => Typed(d, () => d.Date = DateTime.Parse(t)), indent: indent);
                    return;
                case TimePicker t:
                    Add("time " + t.Time, tap: () => t.Focus(), type: s => Typed(t, () => t.Time = TimeSpan.Parse(s)), indent: indent);
                    return;
                case Slider sl:
                    Add("slider " + sl.Value + " (" + sl.Minimum + ".." + sl.Maximum + ")", type: s => sl.Value = double.Parse(s), indent: indent);
                    return;
                case Stepper st:
                    Add("stepper " + st.Value, type: s => st.Value = double.Parse(s), indent: indent);
                    return;
                case WebView w:
                    // Only the address, or the HTML's text with its tags and runs of whitespace
                    // collapsed, is shown, and the element takes no tap, unlike an Android
                    // WebView, which renders the page and lets its links be followed.
                    Add("web " + (w.Source is UrlWebViewSource u ? (string.IsNullOrEmpty(u.Url) ? "(no address)" : u.Url) : w.Source is HtmlWebViewSource h
                        ? "html: " + System.Text.RegularExpressions.Regex.Replace(h.Html ?? "", "<[^>]*>|\\s+", " ").Trim() : "(no address)"), indent: indent);
                    return;
                case ListView lv:
                    AddListView(lv, indent);
                    return;
                case ItemsView iv:
                    AddItemsView(iv, indent);
                    return;
            }
            if (!inTap && e.GetType().Namespace != "Xamarin.Forms" && CustomControl(e, indent))
                return;
            foreach (var child in ((IElementController)e).LogicalChildren)
                Walk(child, inTap, indent);
        }

        private void AddInput(InputView input, int indent)
        {
            var name = names.TryGetValue(input, out var n) ? n : input.StyleId ?? input.AutomationId;
            var placeholder = input is Entry en ? en.Placeholder : input is Editor ed ? ed.Placeholder : ((SearchBar)input).Placeholder;
            var value = input.Text ?? "";
            if (input is Entry pw && pw.IsPassword)
                value = new string('*', value.Length);
            var label = "entry " + name + " \"" + placeholder + "\": " + value;
            if (!input.IsEnabled)
                label += " (disabled)";
            var error = Prop(input, "ErrorText") as string;
            if (!string.IsNullOrEmpty(error))
                label += "  ! " + error;
            Action<int> pick = null;
            if (Prop(input, "Suggestions") is IReadOnlyList<string> suggestions && Prop(input, "ItemsSource") is IEnumerable source)
            {
                label += suggestions.Count == 0 ? "" : " | " + string.Join(" | ", suggestions.Select((s, i) => (i + 1) + " " + s));
                pick = i => input.GetType().GetProperty("SelectedItem").SetValue(input, source.Cast<object>().First(o => o?.ToString() == suggestions[i]));
            }
            // As the keyboard does: focus, the text, then Done (Android's entry clears its focus before Completed);
            // a combo box that now offers suggestions stays open for a pick instead.
            Add(label, indent: indent, pick: pick, type: t => Typed(input, () => input.Text = t, stayFocused: () => pick != null && ((IReadOnlyList<string>)Prop(input, "Suggestions")).Count > 0, done: () =>
            {
                switch (input)
                {
                    case Entry entry: entry.SendCompleted(); break;
                    case Editor editor: editor.SendCompleted(); break;
                    case SearchBar bar: ((ISearchBarController)bar).OnSearchButtonPressed(); break;
                }
            }));
        }

        private static void Typed(VisualElement view, Action change, Action done = null, Func<bool> stayFocused = null)
        {
            if (!view.IsEnabled)
            {
                Console.WriteLine("? that field is disabled");
                return;
            }
            Platform.SetFocus(view, true);
            change();
            if (stayFocused != null && stayFocused())
                return;
            Platform.SetFocus(view, false);
            done?.Invoke();
        }

        /// <summary>A control from outside Xamarin.Forms (package stand-ins, custom controls): its Text and check state.</summary>
        private bool CustomControl(Element e, int indent)
        {
            var caption = Prop(e, "Text") as string;
            var check = e.GetType().GetProperties().FirstOrDefault(p => (p.Name == "IsChecked" || p.Name == "Checked") && p.PropertyType == typeof(bool));
            if (check == null && caption == null)
                return false;
            var label = caption ?? "";
            if (check != null)
            {
                label = ((bool)check.GetValue(e) ? "[x] " : "[ ] ") + label;
                Add("check " + label, tap: () => check.SetValue(e, !(bool)check.GetValue(e)), indent: indent);
            }
            else
                Add(label, indent: indent);
            return true;
        }

        private void AddListView(ListView lv, int indent)
        {
            var list = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
            var rows = new List<(int group, int index, Cell cell)>();
            if (lv.IsGroupingEnabled)
            {
                for (var g = 0; g < list.Count; g++)
                {
                    var group = list.GetGroup(g);
                    for (var i = 0; i < group.Count; i++)
                        rows.Add((g, i, group[i]));
                }
            }
            else
            {
                for (var i = 0; i < list.Count; i++)
                    rows.Add((-1, i, list[i]));
            }
            var controller = (IListViewController)lv;
            Walk(controller.HeaderElement, false, indent);
            Add("list (" + rows.Count + " items; N M taps item M)", pick: m =>
            {
                var r = rows[m];
                if (r.group < 0) lv.NotifyRowTapped(r.index, r.cell);
                else lv.NotifyRowTapped(r.group, r.index, r.cell);
            }, indent: indent);
            if (lv.IsPullToRefreshEnabled)
                Add("pull to refresh", tap: () => controller.SendRefreshing(), indent: indent);
            var lastGroup = -1;
            for (var m = 0; m < rows.Count; m++)
            {
                if (rows[m].group != lastGroup)
                {
                    lastGroup = rows[m].group;
                    var header = list.GetGroup(lastGroup).HeaderContent;
                    text.Append(new string(' ', indent * 4 + 2)).Append("-- ").Append(header == null ? "" : CellText(header)).Append('\n');
                }
                AddRow(m, rows[m].cell is ViewCell vc ? vc.View : null, CellText(rows[m].cell), indent);
            }
            Walk(controller.FooterElement, false, indent);
        }

        private void AddItemsView(ItemsView iv, int indent)
        {
            var source = iv.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (iv is StructuredItemsView headed)
                Walk(headed.Header as View, false, indent);
            Add("list (" + source.Count + " items; N M taps item M)", pick: m =>
            {
                // In Multiple mode a pick here only adds the item to SelectedItems, unlike an
                // Android CollectionView, where tapping an item that is already selected deselects
                // it.
                if (iv is SelectableItemsView sel && sel.SelectionMode == SelectionMode.Multiple)
                    sel.SelectedItems.Add(source[m]);
                else if (iv is SelectableItemsView single && single.SelectionMode == SelectionMode.Single)
                    single.SelectedItem = source[m];
                else if (iv is CarouselView carousel)
                    carousel.CurrentItem = source[m];
            }, indent: indent);
            for (var m = 0; m < source.Count; m++)
            {
                var template = iv.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(source[m], iv) : iv.ItemTemplate;
                var view = template?.CreateContent() as View;
                if (view != null)
                {
                    view.BindingContext = source[m];
                    view.Parent = iv;
                }
                AddRow(m, view, view == null ? source[m]?.ToString() : Summary(view), indent);
            }
        }

        /// <summary>One list item: its texts, then the tappable and typable parts inside it as their own elements.</summary>
        private void AddRow(int m, View view, string texts, int indent)
        {
            text.Append(new string(' ', indent * 4 + 4)).Append(m + 1).Append(": ").Append(texts).Append('\n');
            if (view == null)
                return;
            var inner = new Screen { items = items, text = text, names = names };
            foreach (var child in new Element[] { view }.Concat(((IElementController)view).LogicalChildren))
                inner.WalkInteractive(child, indent + 2, child == view);
        }

        private void WalkInteractive(Element e, int indent, bool self)
        {
            if (e is VisualElement ve && !ve.IsVisible)
                return;
            if (e is View v && (v.GestureRecognizers.OfType<TapGestureRecognizer>().Any() || e is Button || e is InputView || e is Picker || e is Switch || e is CheckBox))
            {
                Walk(e, false, indent);
                return;
            }
            if (!self)
                foreach (var child in ((IElementController)e).LogicalChildren)
                    WalkInteractive(child, indent, false);
        }

        private static string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell t: return string.Join(" | ", new[] { t.Text, t.Detail }.Where(s => !string.IsNullOrEmpty(s)));
                case SwitchCell s: return s.Text + " " + (s.On ? "on" : "off");
                case EntryCell en: return en.Label + ": " + en.Text;
                case ViewCell v: return Summary(v.View);
                default: return cell?.ToString();
            }
        }

        /// <summary>The visible texts inside an element (labels, entries, buttons, images' sources when nothing else).</summary>
        private static string Summary(Element e)
        {
            var parts = new List<string>();
            var images = new List<string>();
            void Collect(Element x)
            {
                if (x == null || x is VisualElement ve && !ve.IsVisible)
                    return;
                switch (x)
                {
                    case Label l: parts.Add(LabelText(l)); return;
                    case Button b: parts.Add(b.Text); return;
                    case InputView i: parts.Add(string.IsNullOrEmpty(i.Text) ? Prop(i, "Placeholder") as string : i.Text); return;
                    case Image img: images.Add(("image " + ImageName(img.Source)).Trim()); break;
                }
                if (x.GetType().Namespace != "Xamarin.Forms" && Prop(x, "Text") is string t)
                {
                    parts.Add(t);
                    return;
                }
                foreach (var child in ((IElementController)x).LogicalChildren)
                    Collect(child);
            }
            Collect(e);
            parts.RemoveAll(string.IsNullOrWhiteSpace);
            return parts.Count > 0 ? string.Join(" | ", parts) : images.Count > 0 ? string.Join(" | ", images) : "(" + e.GetType().Name + ")";
        }

        /// <summary>What a picture-only tap stands for: the text its command is given (e.g. an operator's name).</summary>
        private static string TapParameter(View v)
        {
            var parameter = Prop(v, "CommandParameter") ?? v.GestureRecognizers.OfType<TapGestureRecognizer>().Select(g => g.CommandParameter).FirstOrDefault(p => p != null);
            return parameter is string || parameter is ValueType ? parameter.ToString() : null;
        }

        private static string ImageName(ImageSource source) => source is FileImageSource f ? f.File : source is UriImageSource u ? u.Uri?.ToString() : source?.GetType().Name;

        private static string LabelText(Label l) => l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;

        private static void TapGestures(View v)
        {
            if (!v.IsEnabled)
                return;
            foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                g.SendTapped(v);
        }

        private static object Prop(object o, string name) =>
            o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0)?.GetValue(o);

        /// <summary>x:Name of each named element of the page (XAML registers them in the page's name scope).</summary>
        private static Dictionary<object, string> Names(Page page)
        {
            var map = new Dictionary<object, string>();
            var scope = NameScope.GetNameScope(page);
            var field = scope?.GetType().GetField("_names", BindingFlags.NonPublic | BindingFlags.Instance);
            if (field?.GetValue(scope) is IDictionary dict)
                foreach (DictionaryEntry entry in dict)
                    if (entry.Value != null)
                        map[entry.Value] = (string)entry.Key;
            return map;
        }

        #endregion
    }
}
