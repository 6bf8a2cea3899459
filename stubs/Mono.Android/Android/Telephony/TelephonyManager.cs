// Stand-in for android.telephony.TelephonyManager: the stand-in host is a phone with a GSM radio.
namespace Android.Telephony
{
    public enum PhoneType
    {
        None = 0,
        Gsm = 1,
        Cdma = 2,
        Sip = 3,
    }

    public class TelephonyManager : Java.Lang.Object
    {
        internal TelephonyManager()
        {
        }

        public PhoneType PhoneType
        {
            get { return PhoneType.Gsm; }
        }
    }
}
