using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Telvimex.AccuChekConnect.Android.JavaHelpers
{
    /// <summary>
    /// A list adapter over .NET items: each item's view is inflated from one layout (or reused)
    /// and filled by the given setter. The items are handed to Android wrapped as Java objects.
    /// </summary>
    public class GenericAdapter<T> : BaseAdapter<T>
    {
        private readonly Context _context;
        private readonly IList<T> _items;
        private readonly int _layoutId;
        private readonly Action<View, T> _setter;

        public GenericAdapter(Context context, IList<T> items, int layoutId, Action<View, T> setter)
        {
            _context = context;
            _items = items;
            _layoutId = layoutId;
            _setter = setter;
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override T this[int position]
        {
            get { return _items[position]; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return _items[position].ToJavaObject();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(_context).Inflate(_layoutId, parent, false);
            _setter(view, _items[position]);
            return view;
        }
    }

    public static class GenericAdapter
    {
        public static GenericAdapter<T> Custom<T>(Context context, IList<T> items, int layoutId, Action<View, T> setter)
        {
            return new GenericAdapter<T>(context, items, layoutId, setter);
        }

        /// <summary>
        /// The .NET item behind an adapter's Java object (a spinner's selected item).
        /// </summary>
        public static T FromJavaLangObject<T>(this Java.Lang.Object value)
        {
            return value.ToNetObject<T>();
        }
    }
}
