using Autofac;
using System.Threading;

namespace Telvimex.AccuChekConnect.Core
{
    public static class AppContainer
    {
		/// <summary>
		/// Every access takes the write lock, so the count changes one call at a time.
		/// </summary>
		private static readonly ReaderWriterLockSlim _inUseCountLock = new ReaderWriterLockSlim();
		public static CountdownEvent _countdownEvent;
		private static int _inUseCount = 0;

        /// <summary>
        /// Gets or sets the DI container.
        /// </summary>
        public static IContainer Instance { get; set; }

        /// <summary>
        /// Use to indicate to the app container that it is being used by an external client. 
        /// </summary>
        public static void RegisterContainerUser()
        {
            // Each call must be paired with exactly one UnregisterContainerUser.
            _inUseCountLock.EnterWriteLock();
            _inUseCount++;
            _inUseCountLock.ExitWriteLock();
        }

        /// <summary>
        /// Unregister a RegisterContainerUser call.
        /// </summary>
        public static void UnregisterContainerUser()
        {
			_inUseCountLock.EnterWriteLock();
			_inUseCount--;

            // The container is disposed and cleared only when the last registered user leaves.
            // After that, Instance must be assigned again before any further use.
            if (_inUseCount == 0)
            {
                Instance?.Dispose();
                Instance = null;
            }
            _inUseCountLock.ExitWriteLock();
        }
    }
}
