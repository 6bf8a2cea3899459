using Android.Database;
using Android.Database.Sqlite;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    /// <summary>
    /// Reads the older app's current bolus settings: the last row of the bolus settings table and
    /// of the advanced settings table, each a serialized Java object in the same form as the
    /// recommendation settings columns, converted the same way.
    /// </summary>
    public static class BolusSettingsUpgrader
    {
        public const string Table = "bolussettings";
        public const string AdvancedTable = "bolusadvancedsettings";

        private const string Id = "_id";
        private const string BolusSettings = "bolus_settings";
        private const string BolusAdvancedSettings = "bolus_advanced_settings";

        /// <summary>
        /// Returns null when the old app never saved bolus settings; advanced settings without
        /// basic ones are dropped.
        /// </summary>
        public static Core.DomainModel.Calc.BolusSettings Upgrade(Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer deserializer, SQLiteDatabase database)
        {
            byte[] bolusSettings = GetLastBlob(database, Table, BolusSettings);
            byte[] bolusAdvancedSettings = GetLastBlob(database, AdvancedTable, BolusAdvancedSettings);

            Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings javaBolusSettings = bolusSettings == null ? null : deserializer.DeserializeBolusSettings(bolusSettings);
            Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings javaBolusAdvancedSettings = bolusAdvancedSettings == null ? null : deserializer.DeserializeBolusAdvancedSettings(bolusAdvancedSettings);

            return RecommendationSettingsUpgrader.ConvertBolusSettings(javaBolusSettings, javaBolusAdvancedSettings);
        }

        private static byte[] GetLastBlob(SQLiteDatabase database, string table, string column)
        {
            ICursor cursor = database.Query(table, null, null, null, null, null, Id + " DESC", "1");
            try
            {
                return cursor.MoveToFirst() ? CursorUtil.GetBlob(cursor, column) : null;
            }
            finally
            {
                cursor.Close();
            }
        }
    }
}
