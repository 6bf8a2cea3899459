// Stand-in for android.database.sqlite.SQLiteDatabase: a real SQLite database file, through SQLitePCLRaw.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.Content;
using SQLitePCL;

namespace Android.Database.Sqlite
{
    [Flags]
    public enum DatabaseOpenFlags
    {
        OpenReadwrite = 0,
        OpenReadonly = 1,
        NoLocalizedCollators = 0x10,
        CreateIfNecessary = 0x10000000,
    }

    public class SQLiteException : SQLException
    {
        public SQLiteException(string message) : base(message)
        {
        }
    }

    public sealed class SQLiteDatabase : Java.Lang.Object
    {
        public interface ICursorFactory
        {
        }

        static bool initialised;

        sqlite3 handle;
        int transactionDepth;
        bool transactionFailed;
        bool successMarked;

        SQLiteDatabase(string path, DatabaseOpenFlags flags)
        {
            Init();
            Path = path;
            // Only OpenReadonly and CreateIfNecessary are read; NoLocalizedCollators has no effect
            // here, while Android registers a LOCALIZED collation unless it is set.
            int openFlags = (flags & DatabaseOpenFlags.OpenReadonly) != 0 ? raw.SQLITE_OPEN_READONLY : raw.SQLITE_OPEN_READWRITE;
            if ((flags & DatabaseOpenFlags.CreateIfNecessary) != 0)
            {
                openFlags |= raw.SQLITE_OPEN_CREATE;
                var folder = System.IO.Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
            }
            int rc = raw.sqlite3_open_v2(path, out handle, openFlags, null);
            if (rc != raw.SQLITE_OK)
            {
                var message = handle == null ? "error " + rc : raw.sqlite3_errmsg(handle).utf8_to_string();
                handle?.Dispose();
                handle = null;
                throw new SQLiteException("Cannot open " + path + ": " + message);
            }
            IsReadOnly = (flags & DatabaseOpenFlags.OpenReadonly) != 0;
        }

        static void Init()
        {
            if (!initialised)
            {
                Batteries_V2.Init();
                initialised = true;
            }
        }

        public string Path { get; }

        public bool IsReadOnly { get; }

        public bool IsOpen
        {
            get { return handle != null; }
        }

        public static SQLiteDatabase OpenDatabase(string path, ICursorFactory factory, DatabaseOpenFlags flags)
        {
            // The factory is ignored; Android uses a given factory to build the cursors that
            // queries return.
            return new SQLiteDatabase(path, flags);
        }

        internal static string QuoteIdentifier(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        sqlite3 Handle
        {
            get
            {
                if (handle == null)
                {
                    throw new InvalidOperationException("attempt to re-open an already-closed object: SQLiteDatabase: " + Path);
                }
                return handle;
            }
        }

        /// <summary>
        /// Here, as in Step, every failing code becomes a plain SQLiteException; Android throws
        /// subclasses chosen by the code, such as SQLiteConstraintException.
        /// </summary>
        void Check(int rc)
        {
            if (rc != raw.SQLITE_OK && rc != raw.SQLITE_ROW && rc != raw.SQLITE_DONE)
            {
                throw new SQLiteException(raw.sqlite3_errmsg(Handle).utf8_to_string() + " (code " + rc + ")");
            }
        }

        sqlite3_stmt Prepare(string sql, IList<object> args)
        {
            sqlite3_stmt stmt;
            Check(raw.sqlite3_prepare_v2(Handle, sql, out stmt));
            if (stmt == null)
            {
                throw new SQLiteException("Not a statement: " + sql);
            }
            int count = raw.sqlite3_bind_parameter_count(stmt);
            int given = args?.Count ?? 0;
            if (given > count)
            {
                stmt.Dispose();
                throw new ArgumentException("Too many bind arguments. " + given + " arguments were provided but the statement needs " + count + " arguments.");
            }
            for (int i = 0; i < given; i++)
            {
                Bind(stmt, i + 1, args[i]);
            }
            return stmt;
        }

        void Bind(sqlite3_stmt stmt, int index, object value)
        {
            int rc;
            switch (value)
            {
                case null: rc = raw.sqlite3_bind_null(stmt, index); break;
                case string s: rc = raw.sqlite3_bind_text(stmt, index, s); break;
                case byte[] b: rc = raw.sqlite3_bind_blob(stmt, index, b); break;
                case bool flag: rc = raw.sqlite3_bind_int64(stmt, index, flag ? 1 : 0); break;
                case double d: rc = raw.sqlite3_bind_double(stmt, index, d); break;
                case float f: rc = raw.sqlite3_bind_double(stmt, index, f); break;
                case decimal m: rc = raw.sqlite3_bind_double(stmt, index, (double)m); break;
                default: rc = raw.sqlite3_bind_int64(stmt, index, Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture)); break;
            }
            Check(rc);
        }

        int Step(sqlite3_stmt stmt)
        {
            int rc = raw.sqlite3_step(stmt);
            if (rc != raw.SQLITE_ROW && rc != raw.SQLITE_DONE)
            {
                throw new SQLiteException(raw.sqlite3_errmsg(Handle).utf8_to_string() + " (code " + rc + ")");
            }
            return rc;
        }

        /// <summary>Runs one statement that returns no rows.</summary>
        public void ExecSQL(string sql)
        {
            ExecSQL(sql, null);
        }

        /// <summary>
        /// A null bindArgs is accepted here; Android's execSQL(sql, bindArgs) throws
        /// IllegalArgumentException for it.
        /// </summary>
        public void ExecSQL(string sql, object[] bindArgs)
        {
            using (var stmt = Prepare(sql, bindArgs))
            {
                while (Step(stmt) == raw.SQLITE_ROW)
                {
                }
            }
        }

        public ICursor RawQuery(string sql, string[] selectionArgs)
        {
            using (var stmt = Prepare(sql, selectionArgs))
            {
                int columns = raw.sqlite3_column_count(stmt);
                var names = new string[columns];
                for (int i = 0; i < columns; i++)
                {
                    names[i] = raw.sqlite3_column_name(stmt, i).utf8_to_string();
                }
                var cursor = new MatrixCursor(names);
                while (Step(stmt) == raw.SQLITE_ROW)
                {
                    var row = new object[columns];
                    for (int i = 0; i < columns; i++)
                    {
                        switch (raw.sqlite3_column_type(stmt, i))
                        {
                            case raw.SQLITE_INTEGER: row[i] = raw.sqlite3_column_int64(stmt, i); break;
                            case raw.SQLITE_FLOAT: row[i] = raw.sqlite3_column_double(stmt, i); break;
                            case raw.SQLITE_TEXT: row[i] = raw.sqlite3_column_text(stmt, i).utf8_to_string(); break;
                            case raw.SQLITE_BLOB: row[i] = raw.sqlite3_column_blob(stmt, i).ToArray(); break;
                            default: row[i] = null; break;
                        }
                    }
                    cursor.AddRow(row);
                }
                return cursor;
            }
        }

        public ICursor Query(string table, string[] columns, string selection, string[] selectionArgs, string groupBy, string having, string orderBy)
        {
            return Query(false, table, columns, selection, selectionArgs, groupBy, having, orderBy, null);
        }

        public ICursor Query(string table, string[] columns, string selection, string[] selectionArgs, string groupBy, string having, string orderBy, string limit)
        {
            return Query(false, table, columns, selection, selectionArgs, groupBy, having, orderBy, limit);
        }

        /// <summary>Builds the SELECT as SQLiteQueryBuilder does: the clauses are the caller's SQL, the values its arguments.</summary>
        public ICursor Query(bool distinct, string table, string[] columns, string selection, string[] selectionArgs, string groupBy, string having, string orderBy, string limit)
        {
            // Unlike SQLiteQueryBuilder, a HAVING without GROUP BY is not rejected here, nor is
            // the LIMIT text checked.
            var sql = new StringBuilder("SELECT ");
            if (distinct)
            {
                sql.Append("DISTINCT ");
            }
            sql.Append(columns == null || columns.Length == 0 ? "*" : string.Join(", ", columns));
            sql.Append(" FROM ").Append(table);
            Clause(sql, " WHERE ", selection);
            Clause(sql, " GROUP BY ", groupBy);
            Clause(sql, " HAVING ", having);
            Clause(sql, " ORDER BY ", orderBy);
            Clause(sql, " LIMIT ", limit);
            return RawQuery(sql.ToString(), selectionArgs);
        }

        static void Clause(StringBuilder sql, string keyword, string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                sql.Append(keyword).Append(text);
            }
        }

        long Changes()
        {
            return raw.sqlite3_changes(Handle);
        }

        public long Insert(string table, string nullColumnHack, ContentValues values)
        {
            try
            {
                return InsertOrThrow(table, nullColumnHack, values);
            }
            catch (SQLiteException)
            {
                // As on Android, Insert reports a failure as -1.
                return -1;
            }
        }

        public long InsertOrThrow(string table, string nullColumnHack, ContentValues values)
        {
            var keys = values?.KeySet().ToList() ?? new List<string>();
            string sql;
            if (keys.Count == 0)
            {
                sql = "INSERT INTO " + table + " (" + nullColumnHack + ") VALUES (NULL)";
            }
            else
            {
                sql = "INSERT INTO " + table + " (" + string.Join(", ", keys) + ") VALUES (" + string.Join(", ", keys.Select(_ => "?")) + ")";
            }
            ExecSQL(sql, keys.Select(values.Get).ToArray());
            return raw.sqlite3_last_insert_rowid(Handle);
        }

        public int Update(string table, ContentValues values, string whereClause, string[] whereArgs)
        {
            var keys = values.KeySet().ToList();
            if (keys.Count == 0)
            {
                throw new ArgumentException("Empty values");
            }
            var sql = "UPDATE " + table + " SET " + string.Join(", ", keys.Select(k => k + " = ?"));
            if (!string.IsNullOrEmpty(whereClause))
            {
                sql += " WHERE " + whereClause;
            }
            var args = keys.Select(values.Get).Concat(whereArgs ?? new string[0]).ToArray();
            ExecSQL(sql, args);
            return (int)Changes();
        }

        public int Delete(string table, string whereClause, string[] whereArgs)
        {
            var sql = "DELETE FROM " + table + (string.IsNullOrEmpty(whereClause) ? string.Empty : " WHERE " + whereClause);
            ExecSQL(sql, whereArgs);
            return (int)Changes();
        }

        /// <summary>The schema version kept in the file (PRAGMA user_version).</summary>
        public int Version
        {
            get
            {
                using (var cursor = RawQuery("PRAGMA user_version", null))
                {
                    return cursor.MoveToFirst() ? cursor.GetInt(0) : 0;
                }
            }
            set
            {
                ExecSQL("PRAGMA user_version = " + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>Nested transactions join the outer one; it commits only if every level was marked successful.</summary>
        public void BeginTransaction()
        {
            if (transactionDepth == 0)
            {
                ExecSQL("BEGIN EXCLUSIVE");
                transactionFailed = false;
            }
            transactionDepth++;
            successMarked = false;
        }

        public void SetTransactionSuccessful()
        {
            if (transactionDepth == 0)
            {
                throw new InvalidOperationException("no transaction pending");
            }
            // Marking twice, or running statements after marking, is accepted here; Android throws
            // IllegalStateException in both cases.
            successMarked = true;
        }

        public void EndTransaction()
        {
            if (transactionDepth == 0)
            {
                throw new InvalidOperationException("no transaction pending");
            }
            if (!successMarked)
            {
                transactionFailed = true;
            }
            successMarked = false;
            transactionDepth--;
            if (transactionDepth == 0)
            {
                ExecSQL(transactionFailed ? "ROLLBACK" : "COMMIT");
            }
        }

        public void Close()
        {
            if (handle != null)
            {
                handle.Dispose();
                handle = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            Close();
        }
    }
}
