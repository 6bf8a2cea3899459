// Stand-in for android.widget adapter views (AdapterView, ListView, Spinner): they build a child
// view for every item of their adapter (no recycling: the host sees every item), rebuild them when the
// adapter's data changes, keep the selection, and raise item-click and item-selected events.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum ScrollState
    {
        Idle = 0,
        TouchScroll = 1,
        Fling = 2,
    }

    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        public interface IOnItemClickListener
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public interface IOnItemSelectedListener
        {
            void OnItemSelected(AdapterView parent, View view, int position, long id);
            void OnNothingSelected(AdapterView parent);
        }

        public interface IOnItemLongClickListener
        {
            bool OnItemLongClick(AdapterView parent, View view, int position, long id);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
                : base(parent, view, position, id)
            {
            }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
                : base(parent, view, position, id)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        IAdapter rawAdapter;
        IOnItemClickListener itemClickListener;
        IOnItemSelectedListener itemSelectedListener;

        protected AdapterView(Context context)
            : base(context)
        {
        }

        protected AdapterView(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        public event EventHandler NothingSelected;

        public void SetOnItemClickListener(IOnItemClickListener listener)
        {
            itemClickListener = listener;
        }

        public void SetOnItemSelectedListener(IOnItemSelectedListener listener)
        {
            itemSelectedListener = listener;
        }

        public IOnItemClickListener OnItemClickListener
        {
            get { return itemClickListener; }
            set { itemClickListener = value; }
        }

        public IAdapter RawAdapter
        {
            get { return rawAdapter; }
        }

        /// <summary>Shows an adapter: its items become this view's children, rebuilt whenever it notifies a change.</summary>
        protected void SetRawAdapter(IAdapter adapter)
        {
            if (rawAdapter is BaseAdapter old)
            {
                old.Changed -= Rebuild;
            }
            rawAdapter = adapter;
            if (adapter is BaseAdapter current)
            {
                current.Changed += Rebuild;
            }
            // The first spinner item is selected without any event; Android later reports an
            // initial selection to the item-selected listener, which this stub does not.
            SelectedItemPosition = adapter != null && adapter.Count > 0 && SelectsItems ? 0 : InvalidPosition;
            Rebuild();
        }

        /// <summary>True for views that always have an item selected (a spinner).</summary>
        protected virtual bool SelectsItems
        {
            get { return false; }
        }

        void Rebuild()
        {
            RemoveAllViews();
            if (rawAdapter == null)
            {
                return;
            }
            for (int i = 0; i < rawAdapter.Count; i++)
            {
                AddView(CreateItemView(i));
            }
            if (SelectedItemPosition >= rawAdapter.Count)
            {
                SelectedItemPosition = rawAdapter.Count > 0 && SelectsItems ? rawAdapter.Count - 1 : InvalidPosition;
            }
        }

        protected virtual View CreateItemView(int position)
        {
            // convertView is always null, so adapters never get a view back to reuse, unlike
            // Android's recycling.
            var view = rawAdapter.GetView(position, null, this);
            if (view.Parent is ViewGroup parent)
            {
                parent.RemoveView(view);
            }
            return view;
        }

        public int Count
        {
            get { return rawAdapter?.Count ?? 0; }
        }

        public Java.Lang.Object GetItemAtPosition(int position)
        {
            return rawAdapter == null || position < 0 || position >= rawAdapter.Count ? null : rawAdapter.GetItem(position);
        }

        public long GetItemIdAtPosition(int position)
        {
            return rawAdapter == null || position < 0 || position >= rawAdapter.Count ? long.MinValue : rawAdapter.GetItemId(position);
        }

        public int SelectedItemPosition { get; private set; } = InvalidPosition;

        public Java.Lang.Object SelectedItem
        {
            get { return GetItemAtPosition(SelectedItemPosition); }
        }

        public long SelectedItemId
        {
            get { return GetItemIdAtPosition(SelectedItemPosition); }
        }

        public View SelectedView
        {
            get { return GetChildAt(SelectedItemPosition); }
        }

        /// <summary>Selects an item; a new selection raises ItemSelected (and the listener).</summary>
        public virtual void SetSelection(int position)
        {
            if (position == SelectedItemPosition || position < 0 || position >= Count)
            {
                return;
            }
            SelectedItemPosition = position;
            var view = GetChildAt(position);
            var id = GetItemIdAtPosition(position);
            itemSelectedListener?.OnItemSelected(this, view, position, id);
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, id));
        }

        /// <summary>A tap on an item: raises ItemClick (and the listener). True when anything handled it.</summary>
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            bool handled = false;
            if (itemClickListener != null)
            {
                itemClickListener.OnItemClick(this, view, position, id);
                handled = true;
            }
            if (ItemClick != null)
            {
                ItemClick(this, new ItemClickEventArgs(this, view, position, id));
                handled = true;
            }
            return handled;
        }

        public bool PerformItemLongClick(View view, int position, long id)
        {
            if (ItemLongClick == null)
            {
                return false;
            }
            var args = new ItemLongClickEventArgs(true, this, view, position, id);
            ItemLongClick(this, args);
            return args.Handled;
        }

        /// <summary>Host hook: picks an item as a user would: a spinner selects it, a list taps it.</summary>
        public virtual bool PickItem(int position)
        {
            if (position < 0 || position >= Count)
            {
                return false;
            }
            return PerformItemClick(GetChildAt(position), position, GetItemIdAtPosition(position));
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context)
            : base(context)
        {
        }

        protected AdapterView(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public virtual T Adapter
        {
            get { return (T)RawAdapter; }
            set { SetRawAdapter(value); }
        }
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
        Multiple = 2,
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context)
            : base(context)
        {
        }

        protected AbsListView(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected AbsListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ChoiceMode ChoiceMode { get; set; }

        public int CheckedItemPosition { get; private set; } = InvalidPosition;

        /// <summary>
        /// Android ignores this call when ChoiceMode is None, and in multiple mode keeps every
        /// checked position; this stub keeps one position in any mode, the last one checked.
        /// </summary>
        public void SetItemChecked(int position, bool value)
        {
            if (value)
            {
                CheckedItemPosition = position;
            }
            else if (CheckedItemPosition == position)
            {
                CheckedItemPosition = InvalidPosition;
            }
            if (GetChildAt(position) is ICheckable checkable)
            {
                checkable.Checked = value;
            }
        }

        /// <summary>In single-choice mode a tap also checks the item.</summary>
        public override bool PerformItemClick(View view, int position, long id)
        {
            // Only single mode is handled; in Android a tap in multiple mode also toggles the
            // item's checked state.
            if (ChoiceMode == ChoiceMode.Single)
            {
                if (CheckedItemPosition >= 0 && CheckedItemPosition != position)
                {
                    SetItemChecked(CheckedItemPosition, false);
                }
                SetItemChecked(position, true);
            }
            return base.PerformItemClick(view, position, id);
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context)
            : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        protected AbsSpinner(Context context)
            : base(context)
        {
        }

        protected AbsSpinner(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected AbsSpinner(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected override bool SelectsItems
        {
            get { return true; }
        }
    }

    /// <summary>A spinner shows its selected item; picking an item selects it (raising ItemSelected).</summary>
    public class Spinner : AbsSpinner
    {
        public Spinner(Context context)
            : base(context)
        {
        }

        protected Spinner(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Spinner(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        /// <summary>
        /// defStyleAttr is dropped here; Android applies it when reading the spinner's attributes.
        /// </summary>
        public Spinner(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs)
        {
        }

        public string Prompt { get; set; }

        public override bool PickItem(int position)
        {
            if (!Enabled || position < 0 || position >= Count)
            {
                return false;
            }
            SetSelection(position);
            return true;
        }

        /// <summary>What the spinner shows: the text in its selected item's view (the item itself while it has no view).</summary>
        public override string HostText
        {
            get { return SelectedView != null ? ShownText(SelectedView) : SelectedItem?.ToString(); }
        }

        static string ShownText(View view)
        {
            if (!string.IsNullOrEmpty(view.HostText))
            {
                return view.HostText;
            }
            for (int i = 0; view is ViewGroup group && i < group.ChildCount; i++)
            {
                var text = ShownText(group.GetChildAt(i));
                if (text != null)
                {
                    return text;
                }
            }
            return null;
        }
    }
}
