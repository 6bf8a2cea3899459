using Android.Database;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class CursorUtil
    {
        /// <summary>
        /// Gets a string from a cursor, if it exists in the cursor.
        /// </summary>
        /// <param name="c">the cursor to search in</param>
        /// <param name="columnName">the column to get the value from</param>
        public static string GetString(this ICursor c, string columnName)
        {
            // A column absent from the query yields null rather than an error, so callers can
            // treat a missing column and a missing value alike.
            var columnIndex = c.GetColumnIndex(columnName);
            return columnIndex >= 0 ? c.GetString(columnIndex) : null;
        }

        /// <summary>
        /// Gets an int from a cursor, if it exists in the cursor.
        /// </summary>
        public static int? GetInt(this ICursor c, string columnName)
        {
            // The string read is only a null probe, since Android's GetInt returns 0 for a SQL
            // NULL and would hide a missing value.
            var columnIndex = c.GetColumnIndex(columnName);
            return columnIndex < 0 || c.GetString(columnIndex) == null ? (int?)null : c.GetInt(columnIndex);
        }

        /// <summary>
        /// Gets a long from a cursor, if it exists in the cursor.
        /// </summary>
        public static long? GetLong(this ICursor c, string columnName)
        {
            // Unlike GetInt, there is no null probe here, so a SQL NULL in an existing column
            // comes back as 0, not null.
            var columnIndex = c.GetColumnIndex(columnName);
            return columnIndex < 0 ? (long?)null : c.GetLong(columnIndex);
        }

        /// <summary>
        /// Gets a blob from a cursor, if it exists in the cursor.
        /// </summary>
        public static byte[] GetBlob(this ICursor c, string columnName)
        {
            var columnIndex = c.GetColumnIndex(columnName);
            return columnIndex >= 0 ? c.GetBlob(columnIndex) : null;
        }
    }
}
