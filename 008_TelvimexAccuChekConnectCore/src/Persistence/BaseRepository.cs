/*
 * Gives SQLite repositories one shared way to run work against the database. Every helper asks the
 * connection factory for a connection, runs the caller's delegate under one process-wide lock, and
 * retries when SQLite reports Busy. The CRUD helpers (GetById, Upsert, Insert, InsertOrReplace,
 * Update, Delete and DeleteAllRows) all go through WithConnection. The transaction helpers wrap
 * the delegate in RunInTransaction instead. All paths end in the same retry loop, so the lock, the
 * retry count and the delay apply to every subclass query alike.
 */
using System;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using Telvimex.Logging;
using SQLite;



namespace Telvimex.AccuChekConnect.Core.Persistence
{



    /// <inheritdoc/>
    public abstract class BaseRepository<TDbItem> : IRepository where TDbItem : class, IDbItem, new()
    {

        private readonly IDatabaseConnectionFactory _connectionFactory;
        /// <summary>
        /// A Busy failure is retried while attempt &lt;= MaxAttempts, and attempt starts at 1. So
        /// the action runs at most four times, with at most 3 × 600 = 1800 ms of waiting before the
        /// last Busy error is rethrown.
        /// </summary>
        private const int RetryDelayInMilliseconds = 600;
        private const int MaxAttempts = 3;

        protected BaseRepository(IDatabaseConnectionFactory connectionFactory)
        {
            _connectionFactory = connectionFactory;
        }

        public void DeleteAllRows()
        {
            WithConnection(c => c.DeleteAll<TDbItem>());
        }

        protected TDbItem GetById(int id)
        {
            // Returns null when no row has this Id.
            return WithConnection(connection => connection.Table<TDbItem>().Where(item => item.Id == id).FirstOrDefault());
        }

        protected int Upsert(TDbItem item)
        {

            // An Id of 0 marks an item that was never stored, and any other value is treated as an
            // existing row to update. After an Insert, the returned value is whatever the insert
            // left in item.Id.
            if (item.Id == 0)
            {
                Insert(item);
            }
            else
            {
                Update(item);
            }

            return item.Id;
        }

        protected int Insert(TDbItem item)
        {
            WithConnection(connection => connection.Insert(item));

            return item.Id;
        }

        protected int InsertOrReplace(TDbItem item)
        {
            WithConnection(connection => connection.InsertOrReplace(item));

            return item.Id;
        }

        protected void Update(TDbItem item)
        {
            WithConnection(connection => connection.Update(item));
        }

        protected void Delete(int itemId)
        {
            WithConnection(connection => connection.Delete<TDbItem>(itemId));
        }

        protected void WithConnection(Action<SQLiteConnection> toPerform)
        {
            // The lock object is static in a non-generic class, so one lock serialises the
            // repositories of every TDbItem type. It stays held during retry delays. Monitor locks
            // are re-entrant, so a delegate may call another helper on the same thread.
            lock (RepositoryUtilities.RepositoryLock)
            {
                // Create is called inside the retried lambda, so each retry asks the factory for a
                // connection again.
                PerformDatabaseActionWithRetry(() => { toPerform(_connectionFactory.Create()); });
            }
        }

        protected TResult WithConnection<TResult>(Func<SQLiteConnection, TResult> toPerform)
        {
            lock (RepositoryUtilities.RepositoryLock)
            {
                return PerformDatabaseActionWithRetry(() => toPerform(_connectionFactory.Create()));
            }
        }

        protected void WithinTransaction(Action<SQLiteConnection> toPerform)
        {
            lock (RepositoryUtilities.RepositoryLock)
            {
                PerformDatabaseActionWithRetry(() =>
                {
                    var connection = _connectionFactory.Create();
                    // RunInTransaction commits when the delegate returns and rolls back if it
                    // throws. On a Busy retry, the whole delegate runs again from the start.
                    connection.RunInTransaction(() => toPerform(connection));
                });
            }
        }

        protected T WithinTransaction<T>(Func<SQLiteConnection, T> toPerform)
        {
            lock (RepositoryUtilities.RepositoryLock)
            {
                return PerformDatabaseActionWithRetry(() =>
                {
                    // The result is captured through the closure because RunInTransaction takes an
                    // Action and returns nothing.
                    var result = default(T);
                    var connection = _connectionFactory.Create();
                    connection.RunInTransaction(() =>
                    {
                        result = toPerform(connection);
                    });
                    return result;
                });
            }
        }

        private void PerformDatabaseActionWithRetry(Action action)
        {
            var attempt = 0;
            bool success = false;
            while (!success)
            {
                try
                {
                    attempt++;
                    action();
                    success = true;
                }
                catch (SQLiteException e)
                {
                    // Only Busy is retried. Any other SQLiteException, or Busy on the fourth
                    // attempt, is logged and rethrown unchanged. Exceptions of other types are not
                    // caught here at all.
                    if (e.Result == SQLite3.Result.Busy && attempt <= MaxAttempts)
                    {
                        Logger.Log<BaseRepository<TDbItem>>("BUSY EXCEPTION - delay and retry");
                        // Wait blocks the calling thread, and with it the shared repository lock,
                        // for the whole delay.
                        Task.Delay(TimeSpan.FromMilliseconds(RetryDelayInMilliseconds)).Wait();
                    }
                    else
                    {
                        Logger.Log<BaseRepository<TDbItem>>("Could not resolve the SQLiteException => " + e.Result);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same retry policy as the void overload and returns the action's result from the
        /// first attempt that succeeds.
        /// </summary>
        private T PerformDatabaseActionWithRetry<T>(Func<T> action)
        {
            var attempt = 0;
            while (true)
            {
                try
                {
                    attempt++;
                    return action();
                }
                catch (SQLiteException e)
                {
                    if (e.Result == SQLite3.Result.Busy && attempt <= MaxAttempts)
                    {
                        Logger.Log<BaseRepository<TDbItem>>("BUSY EXCEPTION - delay and retry");
                        Task.Delay(TimeSpan.FromMilliseconds(RetryDelayInMilliseconds)).Wait();
                    }
                    else
                    {
                        Logger.Log<BaseRepository<TDbItem>>("Could not resolve the SQLiteException => " + e.Result);
                        throw;
                    }
                }
            }
        }

    }
    internal static class RepositoryUtilities
    {
        internal static readonly object RepositoryLock = new object();
    }
}
