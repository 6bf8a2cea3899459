using System;
using System.Threading;

namespace Telvimex.AccuChekConnect.Core.Utilities
{
    /// <summary>
    /// This class helps execute a piece of code once. Typically used for event handlers that do things like
    /// delete an item from a common list iterated over elsewhere in the code (which can throw a nasty
    /// exception if the item was deleted by another systemic component that also received the event).
    /// </summary>
    public class OneShot : IDisposable
    {
        private bool _executed;
        private readonly Action _toExecute;
        private readonly ReaderWriterLockSlim _executedLock = new ReaderWriterLockSlim();

        public OneShot(Action toExecute)
        {
            _toExecute = toExecute;
        }

        public void Execute()
        {
            // An upgradeable read lock lets only one caller at a time reach the check-then-write
            // step, so the action cannot run twice.
            _executedLock.EnterUpgradeableReadLock();
            try
            {
                if (!_executed)
                {
                    _executedLock.EnterWriteLock();
                    try
                    {
                        // If the action throws, _executed stays false and both locks are
                        // still released.
                        _toExecute.Invoke();
                        _executed = true;
                    }
                    finally
                    {
                        _executedLock.ExitWriteLock();
                    }
                }
            }
            finally
            {
                _executedLock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Allows the action to run again on the next Execute call.
        /// </summary>
        public void Reset()
        {
            _executedLock.EnterWriteLock();
            _executed = false;
            _executedLock.ExitWriteLock();
        }

        public void Dispose()
        {
            _executedLock.Dispose();
        }
    }
}
