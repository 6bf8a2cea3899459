/*
 * Keeps an ObservableCollection subscribed to the PropertyChanged event of every item that
 * implements INotifyPropertyChanged. It forwards those events as ItemPropertyChanged and raises
 * Changed after every collection or item change. Subscriptions are added and dropped in the
 * OnCollectionChanged override as Add, Remove and Replace notifications pass through, while Clear
 * drops them in ClearItems. InsertRange and Replace set the shared _performingBatchOperation flag
 * so per-item notifications are swallowed, then raise one notification for the whole batch, and
 * that notification does the subscribing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Telvimex.AccuChekConnect.Core.Extensions;

namespace Telvimex.AccuChekConnect.Core.Collections
{
    public class ItemTrackingObservableCollection<T> : ObservableCollection<T>, IReadOnlyItemTrackingCollection<T>
    {
        public ItemTrackingObservableCollection()
        {
        }

        public ItemTrackingObservableCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public event PropertyChangedEventHandler ItemPropertyChanged;
        public event EventHandler Changed;

        /// <summary>
        /// While true, OnCollectionChanged returns at once, with no subscription work, no
        /// CollectionChanged and no Changed. Only this override is held back; the base class still
        /// raises its own Count and indexer PropertyChanged notifications for each item.
        /// </summary>
        bool _performingBatchOperation;

        /// <summary>
        /// The Clear event is replaced by a single Reset. Old items lose their
        /// PropertyChanged subscriptions. Then a single Add event follows.
        /// </summary>
        public void Replace( IEnumerable<T> items )
        {
            _performingBatchOperation = true;
            Clear();
            _performingBatchOperation = false;
            // This must follow resetting the flag, or the Reset would be swallowed as well.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            AddRange(items);
        }

        protected override void ClearItems()
        {
            // This must run before base.ClearItems empties the list that is enumerated here.
            UnsubscribeFromItems( this );
            base.ClearItems();
        }

        public void AddRange(IEnumerable<T> items)
        {
            int startIndex = Count;
            InsertRange(startIndex, items);
        }

        public void InsertRange (int startIndex, IEnumerable<T> items)
        {
            // ToList call is necessary for multiple enumerations warning
            var itemsList = items.ToList();

            // Use private batch method instead of base method to support raising only one event instead of one per item.
            _performingBatchOperation = true;
            // Inserting the reversed list at one fixed index leaves the items in their original
            // order: inserting A, B, C at index 2 as C, then B, then A yields A, B, C from index
            // 2.
            foreach (var item in Enumerable.Reverse(itemsList))
            {
                Insert(startIndex, item);
            }
            _performingBatchOperation = false;
            // One Add notification covers the whole range, and the override subscribes each new
            // item from it. An empty input still raises it, with no items.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, itemsList, startIndex));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if( _performingBatchOperation )
            {
                return;
            }

            // Move changes no membership, so it has no case and goes straight to the base raise
            // and Changed.
            switch( e.Action )
            {
                case NotifyCollectionChangedAction.Add:
                    SubscribeToItems( e.NewItems.Cast<T>() );
                    break;
                case NotifyCollectionChangedAction.Remove:
                    UnsubscribeFromItems( e.OldItems.Cast<T>() );
                    break;
                case NotifyCollectionChangedAction.Replace:
                    UnsubscribeFromItems( e.OldItems.Cast<T>() );
                    SubscribeToItems( e.NewItems.Cast<T>() );
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // ObservableCollection's Reset after Clear carries no OldItems, so cleared
                    // items are unsubscribed in ClearItems.
                    if( e.OldItems != null )
                    {
                        UnsubscribeFromItems( e.OldItems.Cast<T>() );
                    }
                    break;
            }

            base.OnCollectionChanged( e );

            RaiseChanged();
        }

        void SubscribeToItems( IEnumerable<T> items )
        {
            foreach( T item in items )
            {
                SubscribeToItemChanges( item );
            }
        }

        /// <summary>
        /// Items that do not implement INotifyPropertyChanged, including null, are skipped. An item
        /// held twice is subscribed twice, so each of its changes is forwarded twice until both
        /// copies are removed.
        /// </summary>
        void SubscribeToItemChanges( T item )
        {
            var propertyChangedItem = item as INotifyPropertyChanged;
            if( propertyChangedItem != null )
            {
                propertyChangedItem.PropertyChanged += Item_PropertyChanged;
            }
        }

        void UnsubscribeFromItems( IEnumerable<T> items )
        {
            foreach( T item in items )
            {
                UnsubscribeToItemChanges( item );
            }
        }

        void UnsubscribeToItemChanges( T item )
        {
            var propertyChangedItem = item as INotifyPropertyChanged;
            if( propertyChangedItem != null )
            {
                propertyChangedItem.PropertyChanged -= Item_PropertyChanged;
            }
        }

        /// <summary>
        /// Forwards the event with the item as sender, then raises Changed, so Changed listeners
        /// hear item edits as well as collection edits.
        /// </summary>
        void Item_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            RaiseItemPropertyChanged(sender, e);
            RaiseChanged();
        }

        void RaiseItemPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            var eventHandler = ItemPropertyChanged;
            if (eventHandler != null)
            {
                eventHandler( sender, e );
            }
        }

        void RaiseChanged()
        {
            Changed.Raise( this );
        }
    }
}
