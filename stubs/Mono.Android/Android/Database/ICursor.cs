// Stand-in for android.database.Cursor: the rows a query returned, read column by column. The rows are
// read from SQLite when the query runs, so the cursor holds no statement open.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Database
{
    public enum FieldType
    {
        Null = 0,
        Integer = 1,
        Float = 2,
        String = 3,
        Blob = 4,
    }

    public interface ICursor : Android.Runtime.IJavaObject
    {
        int Count { get; }
        int Position { get; }
        int ColumnCount { get; }
        bool IsAfterLast { get; }
        bool IsBeforeFirst { get; }
        bool IsClosed { get; }
        bool MoveToFirst();
        bool MoveToNext();
        bool MoveToLast();
        bool MoveToPrevious();
        bool MoveToPosition(int position);
        bool Move(int offset);
        string[] GetColumnNames();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetColumnName(int columnIndex);
        FieldType GetType(int columnIndex);
        bool IsNull(int columnIndex);
        string GetString(int columnIndex);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        short GetShort(int columnIndex);
        double GetDouble(int columnIndex);
        float GetFloat(int columnIndex);
        byte[] GetBlob(int columnIndex);
        void Close();
    }

    /// <summary>A cursor over rows held in memory.</summary>
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();
        int position = -1;
        bool closed;

        public MatrixCursor(string[] columnNames)
        {
            columns = columnNames;
        }

        public void AddRow(object[] columnValues)
        {
            if (columnValues.Length != columns.Length)
            {
                throw new ArgumentException("Expected " + columns.Length + " values, got " + columnValues.Length);
            }
            rows.Add(columnValues);
        }

        public int Count { get { return rows.Count; } }
        public int Position { get { return position; } }
        public int ColumnCount { get { return columns.Length; } }
        public bool IsAfterLast { get { return rows.Count == 0 || position >= rows.Count; } }
        public bool IsBeforeFirst { get { return rows.Count == 0 || position < 0; } }
        public bool IsClosed { get { return closed; } }

        public bool MoveToPosition(int target)
        {
            if (target >= rows.Count)
            {
                position = rows.Count;
                return false;
            }
            if (target < 0)
            {
                position = -1;
                return false;
            }
            position = target;
            return true;
        }

        public bool Move(int offset) { return MoveToPosition(position + offset); }
        public bool MoveToFirst() { return MoveToPosition(0); }
        public bool MoveToLast() { return MoveToPosition(rows.Count - 1); }
        public bool MoveToNext() { return MoveToPosition(position + 1); }
        public bool MoveToPrevious() { return MoveToPosition(position - 1); }

        public string[] GetColumnNames() { return (string[])columns.Clone(); }

        public int GetColumnIndex(string columnName)
        {
            // As on Android, a qualified name ("table.column") is looked up by its last part.
            int dot = columnName.LastIndexOf('.');
            var name = dot < 0 ? columnName : columnName.Substring(dot + 1);
            for (int i = 0; i < columns.Length; i++)
            {
                if (string.Equals(columns[i], name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        public int GetColumnIndexOrThrow(string columnName)
        {
            int index = GetColumnIndex(columnName);
            if (index < 0)
            {
                throw new ArgumentException("column '" + columnName + "' does not exist");
            }
            return index;
        }

        public string GetColumnName(int columnIndex) { return columns[columnIndex]; }

        object Value(int columnIndex)
        {
            if (closed)
            {
                throw new InvalidOperationException("The cursor is closed");
            }
            if (position < 0 || position >= rows.Count)
            {
                // Android throws CursorIndexOutOfBoundsException for a bad row or column; here a
                // bad row gives this IndexOutOfRangeException and a bad column gives the array's
                // own.
                throw new IndexOutOfRangeException("Index " + position + " requested, with a size of " + rows.Count);
            }
            return rows[position][columnIndex];
        }

        public FieldType GetType(int columnIndex)
        {
            switch (Value(columnIndex))
            {
                case null: return FieldType.Null;
                case long _:
                case int _:
                case short _:
                // A bool counts as Integer here; Android's MatrixCursor reports a Boolean as
                // String.
                case bool _: return FieldType.Integer;
                case double _:
                case float _: return FieldType.Float;
                case byte[] _: return FieldType.Blob;
                default: return FieldType.String;
            }
        }

        public bool IsNull(int columnIndex) { return Value(columnIndex) == null; }

        /// <summary>As SQLite converts: numbers to their text, null stays null.</summary>
        public string GetString(int columnIndex)
        {
            var value = Value(columnIndex);
            switch (value)
            {
                case null: return null;
                case string s: return s;
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                case float f: return f.ToString("R", CultureInfo.InvariantCulture);
                case byte[] b: return System.Text.Encoding.UTF8.GetString(b);
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>As SQLite converts: null is 0, text is read as its leading number.</summary>
        public long GetLong(int columnIndex)
        {
            var value = Value(columnIndex);
            switch (value)
            {
                case null: return 0;
                case string s: return (long)LeadingNumber(s);
                case double d: return (long)d;
                case float f: return (long)f;
                case byte[] _: return 0;
                default: return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
        }

        public double GetDouble(int columnIndex)
        {
            var value = Value(columnIndex);
            switch (value)
            {
                case null: return 0;
                case string s: return LeadingNumber(s);
                case byte[] _: return 0;
                default: return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
        }

        static double LeadingNumber(string text)
        {
            var match = System.Text.RegularExpressions.Regex.Match(text.Trim(), @"^[+-]?(\d+\.?\d*([eE][+-]?\d+)?|\.\d+)");
            double number;
            return match.Success && double.TryParse(match.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
        }

        public int GetInt(int columnIndex) { return unchecked((int)GetLong(columnIndex)); }
        public short GetShort(int columnIndex) { return unchecked((short)GetLong(columnIndex)); }
        public float GetFloat(int columnIndex) { return (float)GetDouble(columnIndex); }

        public byte[] GetBlob(int columnIndex)
        {
            var value = Value(columnIndex);
            return value is string s ? System.Text.Encoding.UTF8.GetBytes(s) : (byte[])value;
        }

        public void Close() { closed = true; }

        protected override void Dispose(bool disposing) { Close(); }
    }
}
