// Stand-in for android.database.sqlite.SQLiteOpenHelper: opens the app's database file (databases/<name>
// in the app's data folder), creating or upgrading it to the helper's version as Android does.
using System;
using System.IO;
using Android.Content;

namespace Android.Database.Sqlite
{
    public abstract class SQLiteOpenHelper : Java.Lang.Object
    {
        readonly Context context;
        readonly string name;
        readonly int version;
        SQLiteDatabase database;

        protected SQLiteOpenHelper(Context context, string name, SQLiteDatabase.ICursorFactory factory, int version)
        {
            if (version < 1)
            {
                throw new ArgumentException("Version must be >= 1, was " + version);
            }
            this.context = context;
            this.name = name;
            this.version = version;
        }

        public abstract void OnCreate(SQLiteDatabase db);

        public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);

        public virtual void OnDowngrade(SQLiteDatabase db, int oldVersion, int newVersion)
        {
            throw new SQLiteException("Can't downgrade database from version " + oldVersion + " to " + newVersion);
        }

        public virtual void OnConfigure(SQLiteDatabase db)
        {
        }

        public virtual void OnOpen(SQLiteDatabase db)
        {
        }

        public SQLiteDatabase ReadableDatabase
        {
            get { return GetDatabase(); }
        }

        SQLiteDatabase GetDatabase()
        {
            lock (this)
            {
                if (database != null && database.IsOpen)
                {
                    return database;
                }
                var path = name == null ? ":memory:" : (context ?? Android.App.Application.Context).GetDatabasePath(name).Path;
                var db = SQLiteDatabase.OpenDatabase(path, null, DatabaseOpenFlags.CreateIfNecessary);
                try
                {
                    OnConfigure(db);
                    int current = db.Version;
                    if (current != version)
                    {
                        db.BeginTransaction();
                        try
                        {
                            if (current == 0)
                            {
                                OnCreate(db);
                            }
                            else if (current > version)
                            {
                                OnDowngrade(db, current, version);
                            }
                            else
                            {
                                OnUpgrade(db, current, version);
                            }
                            db.Version = version;
                            db.SetTransactionSuccessful();
                        }
                        finally
                        {
                            db.EndTransaction();
                        }
                    }
                    OnOpen(db);
                }
                catch
                {
                    db.Close();
                    throw;
                }
                database = db;
                return db;
            }
        }

        public void Close()
        {
            lock (this)
            {
                database?.Close();
                database = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            Close();
        }
    }
}
