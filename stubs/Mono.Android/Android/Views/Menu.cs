// Stand-in for android.view.Menu, MenuItem and MenuInflater: an options menu keeps its items (id, order,
// title, enabled, visible) in order; the inflater reads the menu XML the app ships (res/menu/x.xml).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public interface IMenuItem
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        string TitleFormatted { get; }
        bool IsEnabled { get; }
        bool IsVisible { get; }
        bool IsChecked { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetChecked(bool isChecked);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetShowAsAction(ShowAsAction actionEnum);
    }

    public interface IMenu
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        void RemoveItem(int id);
        void Clear();
    }

    [System.Flags]
    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2,
        WithText = 4,
        CollapseActionView = 8,
    }

    /// <summary>One item of an options menu.</summary>
    public sealed class MenuItemImpl : Java.Lang.Object, IMenuItem
    {
        internal MenuItemImpl(int groupId, int itemId, int order, string title)
        {
            GroupId = groupId;
            ItemId = itemId;
            Order = order;
            TitleFormatted = title;
        }

        public int ItemId { get; }
        public int GroupId { get; }
        public int Order { get; }
        public string TitleFormatted { get; private set; }
        public bool IsEnabled { get; private set; } = true;
        public bool IsVisible { get; private set; } = true;
        public bool IsChecked { get; private set; }
        public int IconResource { get; private set; }
        public ShowAsAction ShowAsAction { get; private set; }

        public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetChecked(bool isChecked) { IsChecked = isChecked; return this; }
        public IMenuItem SetIcon(int iconRes) { IconResource = iconRes; return this; }
        public IMenuItem SetShowAsAction(ShowAsAction actionEnum) { ShowAsAction = actionEnum; return this; }

        public override string ToString()
        {
            return TitleFormatted;
        }
    }

    /// <summary>An options menu: its items sorted by order, as Android shows them.</summary>
    public sealed class MenuImpl : Java.Lang.Object, IMenu
    {
        readonly List<MenuItemImpl> items = new List<MenuItemImpl>();

        public IList<IMenuItem> Items
        {
            get { return items.Cast<IMenuItem>().ToList(); }
        }

        public int Size()
        {
            return items.Count;
        }

        public IMenuItem GetItem(int index)
        {
            return items[index];
        }

        public IMenuItem FindItem(int id)
        {
            return items.FirstOrDefault(i => i.ItemId == id);
        }

        public IMenuItem Add(string title)
        {
            return Add(0, 0, 0, title);
        }

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItemImpl(groupId, itemId, order, title);
            int index = items.FindIndex(i => i.Order > order);
            items.Insert(index < 0 ? items.Count : index, item);
            return item;
        }

        /// <summary>
        /// Every item with the id is removed; Android removes only the first, which matters for the
        /// several items that Add(title) gives id 0.
        /// </summary>
        public void RemoveItem(int id)
        {
            items.RemoveAll(i => i.ItemId == id);
        }

        public void Clear()
        {
            items.Clear();
        }
    }

    public class MenuInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        public MenuInflater(Context context)
        {
        }

        /// <summary>Adds the items of the menu file (groups flattened) to the menu.</summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            var file = ResourceTable.FindFile("menu", menuRes);
            if (file == null)
            {
                throw new System.IO.FileNotFoundException("Menu resource 0x" + menuRes.ToString("x") + " not found");
            }
            // Items of nested <menu> submenus join this menu here, where Android builds a SubMenu
            // for them; checkable, checked and showAsAction are not read, and a group's own
            // enabled and visible settings are not applied.
            foreach (var element in XDocument.Load(file).Root.Descendants("item"))
            {
                var group = element.Parent.Name.LocalName == "group" ? ResourceTable.Resolve((string)element.Parent.Attribute(AndroidNs + "id")) : 0;
                var orderText = (string)element.Attribute(AndroidNs + "orderInCategory");
                var item = menu.Add(group, ResourceTable.Resolve((string)element.Attribute(AndroidNs + "id")),
                    orderText == null ? 0 : int.Parse(orderText), ResourceTable.ResolveText((string)element.Attribute(AndroidNs + "title")));
                if ((string)element.Attribute(AndroidNs + "visible") == "false")
                {
                    item.SetVisible(false);
                }
                if ((string)element.Attribute(AndroidNs + "enabled") == "false")
                {
                    item.SetEnabled(false);
                }
                var icon = (string)element.Attribute(AndroidNs + "icon");
                if (icon != null)
                {
                    item.SetIcon(ResourceTable.Resolve(icon));
                }
            }
        }
    }
}
