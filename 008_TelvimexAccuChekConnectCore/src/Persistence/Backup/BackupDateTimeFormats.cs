using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
	/// <summary>
	/// Various places we need to input or output formatted date times.
	/// </summary>
	public static class BackupDateTimeFormats 
    {
        /// <summary>
        /// This is the format string for <see cref="System.DateTimeOffset"/>
        /// and in retrospect should probably have been called
        /// <term>BaseDateTimeWithZoneFormat</term>
        /// </summary>
        public const string Date24HourTimeWithMillisecondsAndUtcOffset = 
            "yyyy-MM-dd HH:mm:ss.fffzzz";
        
        /// <summary>
        /// This is the format string for <see cref="System.DateTimeOffset"/>
        /// when we don't want a time with it.
        /// </summary>
        public const string DateFormat = "yyyy-MM-dd";
        
        /// <summary>
        /// This is the format string for <see cref="System.DateTimeOffset"/>
        /// when we only want hours and minutes.
        /// </summary>
        public const string TwentyFourHourFormat = "HH:mm";
        
        /// <summary>
        /// This is the format string for <see cref="System.DateTimeOffset"/>
        /// when we only want hours, minutes and seconds.
        /// </summary>
        public const string TwentyFourHourWithSecondsFormat = "HH:mm:ss";

		/// <summary>
		/// The format for a <see cref="System.DateTimeOffset"/>
		/// used for relative date time stamps of records.
		/// </summary>
		public static string RelativeDateTimeStampOfRecordFormat = Date24HourTimeWithMillisecondsAndUtcOffset;
        
        /// <summary>
		/// The format for a <see cref="System.DateTimeOffset"/>
		/// used for absolute date time stamps of records.
        /// </summary>
		public static string AbsoluteDateTimeStampOfRecordFormat = Date24HourTimeWithMillisecondsAndUtcOffset;
        
        /// <summary>
        /// The base format of the value tag that tells us
        /// which time zone the device and the report system
        /// was in during the exchange.
        /// </summary>
        public static string BaseTimeFormat = 
            Date24HourTimeWithMillisecondsAndUtcOffset;

    }
}
