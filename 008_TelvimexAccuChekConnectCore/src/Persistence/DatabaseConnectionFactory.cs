/*
 * Two connection factories: one passes every call on to an IDatabaseConfig, and the other wraps
 * any factory and shares a single SQLite connection opened when it is built. The caching one
 * closes and reopens that shared connection around destroying the database file. It holds a lock
 * so Create and IntegrityCheck never see the connection mid-swap.
 */
using System;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class DatabaseConnectionFactory : IDatabaseConnectionFactory
    {
        private readonly IDatabaseConfig _config;


        public DatabaseConnectionFactory(IDatabaseConfig config)
        {
            _config = config;
        }


        public void DestroyDatabaseFile()
        {
            _config.DestroyDatabaseFile();
        }


        public bool IntegrityCheck()
        {
            return _config.IntegrityCheck();            
        }


        public SQLiteConnection Create()
        {
            return _config.CreateConnection(true);
        }


        public void Dispose()
        {
        }
    }


    public class CachingConnectionFactory : IDatabaseConnectionFactory
    {
        private readonly IDatabaseConnectionFactory _other;
        private SQLiteConnection _connection;
        private readonly object _connectionLock = new Object();


        public CachingConnectionFactory(IDatabaseConnectionFactory other)
        {
            _other = other;
            // The connection opens here, so building this factory needs a working inner factory.
            _connection = other.Create();
        }


        public SQLiteConnection Create()
        {
            lock (_connectionLock)
            {
                return _connection;
            }
        }


        public bool IntegrityCheck()
        {
            lock (_connectionLock)
            {
                return _other.IntegrityCheck();
            }
        }


        public void DestroyDatabaseFile()
        {
            lock (_connectionLock)
            {
                // The cached connection is closed and disposed before the file is destroyed and a
                // new one is made; any caller still holding the old instance keeps a disposed
                // connection.
                _connection.Close();
                _connection.Dispose();
                _other.DestroyDatabaseFile();
                _connection = _other.Create();
            }
        }


        public void Dispose()
        {
            _connection.SafeDispose();
            _connection = null;
            _other.Dispose();
        }
    }
}
