// The stand-in host's screen (no Android class of this name), for the launcher and the tests: what the top
// activity and the dialogs over it show — the shown views with their ids and texts — and the user's actions
// on them: tap, long tap, type, pick an item, menu items, the home/up button, back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public static class HostScreen
    {
        /// <summary>The views shown over the top activity: its content's, then each showing dialog's (newest last).</summary>
        public static IList<View> VisibleViews()
        {
            var views = new List<View>();
            var top = ActivityStack.Top;
            if (top != null)
            {
                Collect(top.Window.DecorView, views);
            }
            foreach (var dialog in Dialog.ShowingDialogs.Where(d => ShowsOver(d, top)))
            {
                Collect(dialog.Window.DecorView, views);
            }
            return views;
        }

        static bool ShowsOver(Dialog dialog, Activity top)
        {
            return dialog.Owner == null || dialog.Owner == top || dialog.Owner.Parent == top;
        }

        /// <summary>Shown views only: a hidden view hides its children, a spinner shows only itself, a closed drawer nothing.</summary>
        static void Collect(View view, List<View> into)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }
            into.Add(view);
            if (view is Spinner || !(view is ViewGroup group))
            {
                return;
            }
            var drawers = view as AndroidX.DrawerLayout.Widget.DrawerLayout;
            for (int i = 0; i < group.ChildCount; i++)
            {
                var child = group.GetChildAt(i);
                if (drawers != null && drawers.IsDrawerView(child) && !drawers.IsDrawerOpen(child))
                {
                    continue;
                }
                Collect(child, into);
            }
        }

        /// <summary>The id name of a view ("save_button", "android:text1"), or null for a view without an id.</summary>
        public static string IdName(View view)
        {
            if (view.Id == 0)
            {
                return null;
            }
            return ResourceTable.NameOf("id", view.Id) ?? FrameworkIdName(view.Id);
        }

        static string FrameworkIdName(int id)
        {
            var field = typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id);
            return field == null ? null : "android:" + field.Name;
        }

        /// <summary>The shown view with an id name (newest dialog first), else a shown edit field without an id by its class name ("EditText"), or null.</summary>
        public static View Find(string idName)
        {
            var views = VisibleViews().Reverse().ToList();
            return views.FirstOrDefault(v => IdName(v) == idName) ?? views.FirstOrDefault(v => v is EditText && v.Id == 0 && v.GetType().Name == idName);
        }

        /// <summary>The shown view whose text is the given one (newest dialog first), or null.</summary>
        public static View FindByText(string text)
        {
            return VisibleViews().Reverse().FirstOrDefault(v => v.HostText == text);
        }

        /// <summary>
        /// The screen as text: the top activity and its title, then one line per shown view that has an id or a
        /// text, and per edit field (indented by depth; disabled views marked), then the dialogs, the action bar's
        /// list navigation and the options menu.
        /// </summary>
        public static string Describe()
        {
            var text = new StringBuilder();
            var top = ActivityStack.Top;
            if (top == null)
            {
                return "(no activity)\n";
            }
            text.Append(top.GetType().Name);
            if (top.ActionBar.IsShowing && !string.IsNullOrEmpty(top.ActionBar.Title))
            {
                text.Append(" — ").Append(top.ActionBar.Title);
            }
            text.Append('\n');
            Describe(top.Window.DecorView, 1, text);
            foreach (var dialog in Dialog.ShowingDialogs.Where(d => ShowsOver(d, top)))
            {
                text.Append("dialog ").Append(dialog.GetType().Name).Append('\n');
                Describe(dialog.Window.DecorView, 1, text);
            }
            var bar = top.ActionBar;
            if (bar.IsShowing && bar.NavigationMode == ActionBarNavigationMode.List && bar.NavigationAdapter != null)
            {
                text.Append("navigation:");
                for (int i = 0; i < bar.NavigationAdapter.Count; i++)
                {
                    text.Append(" [").Append(i).Append("] ").Append(bar.NavigationAdapter.GetItem(i)).Append(i == bar.SelectedNavigationIndex ? " (selected)" : "").Append(';');
                }
                text.Append('\n');
            }
            var menu = top.OptionsMenu;
            if (menu != null && menu.Size() > 0)
            {
                text.Append("menu:");
                foreach (var item in menu.Items.Where(i => i.IsVisible))
                {
                    text.Append(" [").Append(ResourceTable.NameOf("id", item.ItemId) ?? item.ItemId.ToString()).Append("] ").Append(item.TitleFormatted).Append(item.IsEnabled ? "" : " (disabled)").Append(';');
                }
                text.Append('\n');
            }
            return text.ToString();
        }

        static void Describe(View view, int depth, StringBuilder text)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }
            var id = IdName(view);
            var shown = view.HostText;
            if (id != null || !string.IsNullOrEmpty(shown) || view is EditText)
            {
                text.Append(' ', depth * 2).Append(view.GetType().Name);
                if (id != null)
                {
                    text.Append(" #").Append(id);
                }
                if (!string.IsNullOrEmpty(shown))
                {
                    text.Append(" \"").Append(shown.Replace("\n", "\\n")).Append('"');
                }
                if (!view.Enabled)
                {
                    text.Append(" (disabled)");
                }
                text.Append('\n');
                depth++;
            }
            if (view is Spinner || !(view is ViewGroup group))
            {
                return;
            }
            var drawers = view as AndroidX.DrawerLayout.Widget.DrawerLayout;
            for (int i = 0; i < group.ChildCount; i++)
            {
                var child = group.GetChildAt(i);
                if (drawers == null || !drawers.IsDrawerView(child) || drawers.IsDrawerOpen(child))
                {
                    Describe(child, depth, text);
                }
            }
        }

        /// <summary>
        /// A tap, as a touch is dispatched: the view, or the nearest parent, that takes clicks performs its click; a
        /// tap inside a list item clicks that item; an edit field takes the focus. False when nothing took it.
        /// </summary>
        public static bool Tap(View view)
        {
            if (view == null || !view.Enabled || !view.IsShown)
            {
                return false;
            }
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (!v.Enabled)
                {
                    return false;
                }
                if (v.HasOnClickListeners || v is CompoundButton)
                {
                    return v.PerformClick();
                }
                if (v.Parent is AdapterView list && !(list is Spinner))
                {
                    int position = list.IndexOfChild(v);
                    return list.PerformItemClick(v, position, list.GetItemIdAtPosition(position));
                }
                if (v is EditText)
                {
                    return v.RequestFocus();
                }
            }
            return false;
        }

        public static bool LongTap(View view)
        {
            if (view == null || !view.Enabled || !view.IsShown)
            {
                return false;
            }
            if (view.Parent is AdapterView list)
            {
                int position = list.IndexOfChild(view);
                return list.PerformItemLongClick(view, position, list.GetItemIdAtPosition(position));
            }
            return view.PerformLongClick();
        }

        /// <summary>Types into an edit field (replacing its text). False for a view that takes no typing.</summary>
        public static bool Type(View view, string text)
        {
            return view is TextView field && view.IsShown && field.TypeText(text);
        }

        /// <summary>
        /// Picks an item: a position in a list or spinner, a value of a number picker, a date ("2024-03-15") of a
        /// date picker, a time ("07:30") of a time picker, a value of a seek bar. False when the view takes none.
        /// </summary>
        public static bool Pick(View view, string value)
        {
            if (view == null || !view.Enabled || !view.IsShown)
            {
                return false;
            }
            switch (view)
            {
                case AdapterView list when int.TryParse(value, out var position):
                    return list.PickItem(position);
                case NumberPicker picker when int.TryParse(value, out var number):
                    picker.PickValue(number);
                    return true;
                case DatePicker picker when DateTime.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var date):
                    picker.PickDate(date.Year, date.Month, date.Day);
                    return true;
                case TimePicker picker when TimeSpan.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, out var time):
                    picker.PickTime(time.Hours, time.Minutes);
                    return true;
                case SeekBar bar when int.TryParse(value, out var progress):
                    bar.Drag(progress);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Picks a position of the top activity's action bar list navigation (shown as "navigation:").</summary>
        public static bool Navigate(int position)
        {
            var bar = ActivityStack.Top?.ActionBar;
            if (bar == null || bar.NavigationMode != ActionBarNavigationMode.List || bar.NavigationAdapter == null || position < 0 || position >= bar.NavigationAdapter.Count)
            {
                return false;
            }
            bar.SetSelectedNavigationItem(position);
            return true;
        }

        /// <summary>Taps an options menu item of the top activity by id.</summary>
        public static bool Menu(int itemId)
        {
            return ActivityStack.Top?.PerformOptionsItem(itemId) ?? false;
        }

        /// <summary>Taps an options menu item of the top activity by its id name or its title.</summary>
        public static bool Menu(string nameOrTitle)
        {
            var item = ActivityStack.Top?.OptionsMenu?.Items.FirstOrDefault(i => i.IsVisible
                && (ResourceTable.NameOf("id", i.ItemId) == nameOrTitle || i.TitleFormatted == nameOrTitle));
            return item != null && Menu(item.ItemId);
        }

        /// <summary>Taps the action bar's home/up button of the top activity.</summary>
        public static bool Up()
        {
            return Menu(Android.Resource.Id.Home);
        }

        /// <summary>The back key.</summary>
        public static void Back()
        {
            ActivityStack.Back();
        }
    }
}
