/*
 * Holds the current activity and an arbitrary data object behind separate reader-writer locks, so
 * different threads can read and replace each of them on its own. Each getter copies its field
 * under a read lock and each setter swaps it under a write lock. HasData reports whether the data
 * object is non-null without handing it out. Dispose releases both locks, so no property should be
 * used after it.
 */
using System;
using System.Threading;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// Tracks an activity to save and maintain the correct activity in memory management situations.
    /// </summary>
    public class ActivityTracker : IActivityTracker, IDisposable
    {
        /// <summary>
        /// Guards only _currentActivity, while _dataLock guards _data, so writing one never blocks
        /// readers of the other.
        /// </summary>
        private readonly ReaderWriterLockSlim _activityLock = new ReaderWriterLockSlim();
        private readonly ReaderWriterLockSlim _dataLock = new ReaderWriterLockSlim();

        private IActivity _currentActivity;
        private object _data;

        public IActivity CurrentActivity
        {
            get
            {
                _activityLock.EnterReadLock();
                var value = _currentActivity;
                _activityLock.ExitReadLock();
                return value;
            }
            set
            {
                _activityLock.EnterWriteLock();
                _currentActivity = value;
                _activityLock.ExitWriteLock();
            }
        }

        public bool HasData
        {
            get
            {
                _dataLock.EnterReadLock();
                // A null data object counts as no data, so setting Data to null clears it as far
                // as HasData is concerned.
                var hasData = _data != null;
                _dataLock.ExitReadLock();
                return hasData;
            }
        }

        public object Data
        {
            get
            {
                _dataLock.EnterReadLock();
                var data = _data;
                _dataLock.ExitReadLock();
                return data;
            }
            set
            {
                _dataLock.EnterWriteLock();
                _data = value;
                _dataLock.ExitWriteLock();
            }
        }

        public void Dispose()
        {
            _activityLock.SafeDispose();
            _dataLock.SafeDispose();
        }

    }
}
