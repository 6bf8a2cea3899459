namespace Telvimex.AccuChekConnect.Android.Presentation
{
    /// <summary>
    /// Class representing the options offered to the user when configuring pairing
    /// </summary>
    public class PairSetupOptions
    {
        /// <summary>
        /// The default settings for auto send 
        /// </summary>
        public bool AutoSendEnabled { get; set; }

        /// <summary>
        /// The default settings for sync time
        /// </summary>
        public bool SyncTimeEnabled { get; set; }

        /// <summary>
        /// Whether there was an error during configuring the previous
        /// </summary>
        public bool HasError { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public PairSetupOptions()
            : this(false, false)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PairSetupOptions(bool autoSendEnabled, bool syncTimeEnabled)
        {
            // HasError is not assigned by either constructor, so every new instance starts with it
            // false until it is set through its property; the parameterless form leaves both
            // options off too.
            AutoSendEnabled = autoSendEnabled;
            SyncTimeEnabled = syncTimeEnabled;
        }
    }
}
