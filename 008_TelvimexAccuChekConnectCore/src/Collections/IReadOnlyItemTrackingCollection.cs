using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Telvimex.AccuChekConnect.Core.Collections
{
    /// <summary>
    /// A read-only view of an ItemTrackingObservableCollection: the items, collection changes, and
    /// the property changes of the items themselves.
    /// </summary>
    public interface IReadOnlyItemTrackingCollection<T> : IReadOnlyList<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        event PropertyChangedEventHandler ItemPropertyChanged;
        event EventHandler Changed;
    }
}
