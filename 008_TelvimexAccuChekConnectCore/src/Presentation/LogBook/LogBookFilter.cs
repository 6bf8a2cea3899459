/*
 * Selects the log book entries for one display category by wrapping a query function that runs
 * later against an SQLite connection the caller supplies. Create picks one of the static factories
 * from a filter type. Each factory either builds a LINQ query over the entry table that keeps rows
 * where the category's columns are set, or formats a raw SQL join against a related table.
 * GetFilteredLogBookEntries then runs the stored function, and every filter orders entries newest
 * first.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Presentation.LogBook
{
    public class LogBookFilter
    {
        /// <summary>
        /// Format placeholders: {0} is the entry table, {1} the entry field table and {2} the field
        /// type to match. DISTINCT keeps an entry with several matching fields, such as two notes,
        /// from appearing twice.
        /// </summary>
        private const string EntryFieldJoin = @"
SELECT DISTINCT l.*
FROM {0} l
    INNER JOIN {1} e ON l.Id = e.LogBookEntryId
WHERE e.Type = ""{2}""
ORDER BY l.Timestamp DESC
";

        /// <summary>
        /// Joins on the entry Uuid rather than on Id. A row whose RecommendationType is SQL NULL
        /// also drops out, because a comparison with NULL is never true.
        /// </summary>
        private const string RecommendationActionJoin = @"
SELECT DISTINCT l.*
FROM {0} l
    INNER JOIN {1} r ON l.Uuid = r.LogBookEntryUuid
WHERE r.RecommendationType != ""NULL""
ORDER BY l.Timestamp DESC
";

        /// <summary>
        /// Set once by the private constructor, so instances come only from the static factories,
        /// and no database work happens until it is invoked.
        /// </summary>
        private readonly Func<SQLiteConnection, IEnumerable<LogBookEntryDbItem>> _getFilteredLogBookEntries;

        private LogBookFilter(Func<SQLiteConnection, IEnumerable<LogBookEntryDbItem>> getFilteredEntries)
        {
            _getFilteredLogBookEntries = getFilteredEntries;
        }

        public static LogBookFilter Create(LogBookFilterType filterType)
        {
            // There is no default branch, so any type not listed falls through to the throw below.
            // For example, Weight goes to GetWeight, which keeps entries with a non-null Weight.
            switch (filterType)
            {
                case LogBookFilterType.All:
                    return GetAll();
                case LogBookFilterType.Advisor:
                    return GetAdvisor();
                case LogBookFilterType.bG:
                    return GetBg();
                case LogBookFilterType.BloodPressure:
                    return GetBloodPressure();
                case LogBookFilterType.Energy:
                    return GetEnergy();
                case LogBookFilterType.Exercise:
                    return GetExercise();
                case LogBookFilterType.HealthState:
                    return GetHealthStates();
                case LogBookFilterType.Insulin:
                    return GetInsulin();
                case LogBookFilterType.MealMetric:
                    return GetMealMetric();
                case LogBookFilterType.Medication:
                    return GetMedications();
                case LogBookFilterType.Note:
                    return GetNotes();
                case LogBookFilterType.Weight:
                    return GetWeight();
            }
            throw new ArgumentOutOfRangeException("filterType", "Unknown filter type: " + filterType.ToString());
        }

        public IEnumerable<LogBookEntryDbItem> GetFilteredLogBookEntries(SQLiteConnection connection)
        {
            // Runs the stored query on the caller's connection; the filter keeps no connection of
            // its own, so it can be reused with another one.
            return _getFilteredLogBookEntries(connection);
        }

        public static LogBookFilter GetAll()
        {
            // Unfiltered: every entry in the table, newest first.
            return new LogBookFilter(connection =>
                from item in connection.Table<LogBookEntryDbItem>()
                orderby item.Timestamp descending
                select item);
        }

        public static LogBookFilter GetBg()
        {
            return new LogBookFilter(connection =>
                from item in connection.Table<LogBookEntryDbItem>()
                where item.BloodGlucose != null
                orderby item.Timestamp descending
                select item);
        }

        public static LogBookFilter GetAdvisor()
        {
            // The table names come from the class names via Name, so this SQL works only while the
            // mapped tables are named after LogBookEntryDbItem and RecommendationActionDbItem.
            return new LogBookFilter(connection => connection.Query<LogBookEntryDbItem>(
                                   string.Format(
                                       RecommendationActionJoin,
                                       Name<LogBookEntryDbItem>(),
                                       Name<RecommendationActionDbItem>())));
        }

        public static LogBookFilter GetMealMetric()
        {
            // An entry counts as a meal metric when any one of meal size, calories or carbs is
            // set.
            return new LogBookFilter(connection =>
                from item in connection.Table<LogBookEntryDbItem>()
                where item.MealSize != null || item.CalorieAmount != null || item.CarbAmount != null
                orderby item.Timestamp descending
                select item);
        }

        public static LogBookFilter GetEnergy()
        {
            return new LogBookFilter(connection =>
               from item in connection.Table<LogBookEntryDbItem>()
               where item.EnergyLevel != null
               orderby item.Timestamp descending
               select item);
        }

        public static LogBookFilter GetExercise()
        {
            return new LogBookFilter(connection =>
                from item in connection.Table<LogBookEntryDbItem>()
                where item.ExerciseType != null
                orderby item.Timestamp descending
                select item);
        }

        public static LogBookFilter GetInsulin()
        {
            return new LogBookFilter(connection =>
                from item in connection.Table<LogBookEntryDbItem>()
                where item.InsulinDose != null
                orderby item.Timestamp descending
                select item);
        }

        public static LogBookFilter GetBloodPressure()
        {
            // Either blood pressure value alone is enough to include the entry.
            return new LogBookFilter(connection =>
                from item in connection.Table<LogBookEntryDbItem>()
                where item.Diastolic != null || item.Systolic != null
                orderby item.Timestamp descending
                select item);
        }

        public static LogBookFilter GetNotes()
        {
            // Notes, health states and medications are stored in separate entry field rows, so
            // these three filters use the SQL join with a type value instead of a column check.
            return new LogBookFilter(connection =>
                connection.Query<LogBookEntryDbItem>(
                    string.Format( 
                        EntryFieldJoin,
                        Name<LogBookEntryDbItem>(),
                        Name<EntryFieldDbItem>(),
                        "Note")));
        }

        public static LogBookFilter GetHealthStates()
        {
            return new LogBookFilter(connection =>
                connection.Query<LogBookEntryDbItem>(
                    string.Format(
                        EntryFieldJoin,
                        Name<LogBookEntryDbItem>(),
                        Name<EntryFieldDbItem>(),
                        "HealthEvent")));
        }

        public static LogBookFilter GetMedications()
        {
            return new LogBookFilter(connection =>
                connection.Query<LogBookEntryDbItem>(
                    string.Format(
                        EntryFieldJoin,
                        Name<LogBookEntryDbItem>(),
                        Name<EntryFieldDbItem>(),
                        "Medication")));
        }

        public static LogBookFilter GetWeight()
        {
            return new LogBookFilter(connection =>
                from item in connection.Table<LogBookEntryDbItem>()
                where item.Weight != null
                orderby item.Timestamp descending
                select item);
        }

        /// <summary>
        /// Get the name of a type as a string
        /// </summary>
        /// <typeparam name="T">The type</typeparam>
        private static string Name<T>()
        {
            // Gives the short name without the namespace, for example "LogBookEntryDbItem" for
            // LogBookEntryDbItem.
            return typeof(T).Name;
        }
    }
}
