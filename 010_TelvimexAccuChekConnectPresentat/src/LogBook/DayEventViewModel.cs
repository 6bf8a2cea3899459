/*
 * Holds one run of log book entries that share a blood glucose event group, and owns those entry
 * view models: disposing it disposes every entry it holds. The day it belongs to is not known at
 * construction and is assigned later through Day.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public class DayEventViewModel : ViewModelBase
    {
        private readonly ItemTrackingObservableCollection<LogBookEntryViewModel> _entries;
        
        public BgEventGroup BgEventGroup { get; private set; }
        public IReadOnlyItemTrackingCollection<LogBookEntryViewModel> Entries { get { return _entries; } }
        /// <summary>
        /// Null after construction; LogBookDayViewModel.AddEvents sets it on every event it holds.
        /// </summary>
        public LogBookDayViewModel Day { get; set; }

        public DayEventViewModel(BgEventGroup bgEventGroup, IEnumerable<LogBookEntryViewModel> entries)
        {
            BgEventGroup = bgEventGroup;
            _entries = new ItemTrackingObservableCollection<LogBookEntryViewModel>(entries);
        }

        public void AddEntry(LogBookEntryViewModel entry)
        {
            _entries.Add(entry);
        }

        public override void Dispose()
        {
            _entries.DisposeAll();
            base.Dispose();
        }
    }
}
