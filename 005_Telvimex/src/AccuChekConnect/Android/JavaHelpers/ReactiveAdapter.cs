/*
 * Binds a read-only list of view models to an Android list view. The adapter keeps no copy: count
 * and rows are read straight from the list each time. It calls NotifyDataSetChanged when the list
 * raises CollectionChanged or, for an item-tracking collection, ItemPropertyChanged, so the view
 * rebuilds its rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Telvimex.AccuChekConnect.Android.JavaHelpers
{
    /// <summary>
    /// A list adapter over a view model collection: each row is inflated from one layout and
    /// filled by a handler, and the list is redrawn whenever the collection or one of its items
    /// changes.
    /// </summary>
    public static class ReactiveAdapter
    {
        /// <summary>
        /// Exists so T is inferred from the arguments.
        /// </summary>
        public static ReactiveAdapter<T> Create<T>(Context context, IReadOnlyList<T> viewModels, int layoutId, Action<View, T> viewHandler)
        {
            return new ReactiveAdapter<T>(context, viewModels, layoutId, viewHandler);
        }
    }

    public class ReactiveAdapter<T> : BaseAdapter<T>
    {
        private readonly Context _context;
        private readonly IReadOnlyList<T> _viewModels;
        private readonly int _layoutId;
        private readonly Action<View, T> _viewHandler;

        public ReactiveAdapter(Context context, IReadOnlyList<T> viewModels, int layoutId, Action<View, T> viewHandler)
        {
            _context = context;
            _viewModels = viewModels;
            _layoutId = layoutId;
            _viewHandler = viewHandler;

            // Both interfaces are optional; a plain list never triggers a redraw by itself.
            if (viewModels is INotifyCollectionChanged collection)
            {
                collection.CollectionChanged += (sender, args) => NotifyDataSetChanged();
            }
            if (viewModels is Telvimex.AccuChekConnect.Core.Collections.IReadOnlyItemTrackingCollection<T> tracking)
            {
                tracking.ItemPropertyChanged += (sender, args) => NotifyDataSetChanged();
            }
        }

        public override T this[int position]
        {
            get { return _viewModels[position]; }
        }

        public override int Count
        {
            get { return _viewModels.Count; }
        }

        /// <summary>
        /// The position doubles as the id, so an item's id changes when it moves.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row is filled again by the handler, so the handler must set every field
            // it shows.
            var view = convertView ?? LayoutInflater.From(_context).Inflate(_layoutId, parent, false);
            _viewHandler(view, _viewModels[position]);
            return view;
        }
    }
}
