// Stand-in for android.widget adapters (IAdapter, IListAdapter, ISpinnerAdapter, BaseAdapter,
// BaseAdapter<T>, ArrayAdapter, ArrayAdapter<T>): an adapter hands its views to the adapter view that shows
// it and tells it when its data changed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        int ViewTypeCount { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled();
        bool IsEnabled(int position);
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        /// <summary>Raised by NotifyDataSetChanged; the adapter views showing this adapter rebuild their items.</summary>
        internal event Action Changed;

        public abstract int Count { get; }

        public virtual bool HasStableIds
        {
            get { return false; }
        }

        public virtual bool IsEmpty
        {
            get { return Count == 0; }
        }

        public virtual int ViewTypeCount
        {
            get { return 1; }
        }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public virtual int GetItemViewType(int position)
        {
            return 0;
        }

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent);
        }

        public virtual bool AreAllItemsEnabled()
        {
            return true;
        }

        public virtual bool IsEnabled(int position)
        {
            return true;
        }

        public virtual void NotifyDataSetChanged()
        {
            Changed?.Invoke();
        }

        /// <summary>
        /// Raises the same Changed event as NotifyDataSetChanged, so the views simply rebuild their
        /// items. Android instead sends its observers a separate invalidated call, after which the
        /// data is treated as no longer valid.
        /// </summary>
        public virtual void NotifyDataSetInvalidated()
        {
            Changed?.Invoke();
        }
    }

    /// <summary>An adapter of C# items: GetItem wraps the item for Java callers.</summary>
    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            var item = this[position];
            return item as Java.Lang.Object ?? (item == null ? null : new ItemHolder(item));
        }
    }

    /// <summary>A C# item handed out as a Java object; its string is the item's.</summary>
    public sealed class ItemHolder : Java.Lang.Object
    {
        public ItemHolder(object instance)
        {
            Instance = instance;
        }

        public object Instance { get; }

        public override string ToString()
        {
            return Instance?.ToString();
        }
    }

    /// <summary>Shows each item's text in the text view (id text1, or the whole view) of an item layout.</summary>
    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly List<T> items;
        readonly int resource;
        readonly int textViewResourceId;
        int dropDownResource;

        public ArrayAdapter(Context context, int resource)
            : this(context, resource, 0, new List<T>())
        {
        }

        public ArrayAdapter(Context context, int resource, IList<T> objects)
            : this(context, resource, 0, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, T[] objects)
            : this(context, resource, 0, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
        {
            Context = context;
            this.resource = dropDownResource = resource;
            this.textViewResourceId = textViewResourceId;
            items = objects.ToList();
        }

        public Context Context { get; }

        public override int Count
        {
            get { return items.Count; }
        }

        public override T this[int position]
        {
            get { return items[position]; }
        }

        public int GetPosition(T item)
        {
            return items.IndexOf(item);
        }

        public void Add(T item)
        {
            items.Add(item);
            NotifyDataSetChanged();
        }

        public void AddAll(IEnumerable<T> collection)
        {
            items.AddRange(collection);
            NotifyDataSetChanged();
        }

        public void Remove(T item)
        {
            items.Remove(item);
            NotifyDataSetChanged();
        }

        public void Clear()
        {
            items.Clear();
            NotifyDataSetChanged();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public void SetDropDownViewResource(int resource)
        {
            dropDownResource = resource;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return Bind(position, convertView, parent, resource);
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return Bind(position, convertView, parent, dropDownResource);
        }

        View Bind(int position, View convertView, ViewGroup parent, int layout)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(layout, parent, false);
            var text = textViewResourceId == 0 ? view as TextView : view.FindViewById<TextView>(textViewResourceId);
            if (text == null)
            {
                // This stub throws InvalidOperationException. Android throws IllegalStateException
                // with this message when the item layout has no text view.
                throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            }
            // A null item gives null text here, while Android calls toString on the item and so
            // fails with a NullPointerException.
            text.Text = items[position]?.ToString();
            return view;
        }
    }

    public class ArrayAdapter : ArrayAdapter<Java.Lang.Object>
    {
        public ArrayAdapter(Context context, int resource)
            : base(context, resource)
        {
        }

        public ArrayAdapter(Context context, int resource, IList<Java.Lang.Object> objects)
            : base(context, resource, objects)
        {
        }
    }
}
