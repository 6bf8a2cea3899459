// Stand-in for android.database.DatabaseUtils: row counting.
using Android.Database.Sqlite;

namespace Android.Database
{
    public static class DatabaseUtils
    {
        public static long QueryNumEntries(SQLiteDatabase db, string table)
        {
            return QueryNumEntries(db, table, null, null);
        }

        public static long QueryNumEntries(SQLiteDatabase db, string table, string selection, string[] selectionArgs)
        {
            var where = string.IsNullOrEmpty(selection) ? string.Empty : " WHERE " + selection;
            // Android pastes the table name in as is; this quotes it whole.
            using (var cursor = db.RawQuery("SELECT COUNT(*) FROM " + SQLiteDatabase.QuoteIdentifier(table) + where, selectionArgs))
            {
                return cursor.MoveToFirst() ? cursor.GetLong(0) : 0;
            }
        }
    }
}
