// Stand-in for android.database.SQLException: an error in SQL or in the database file.
namespace Android.Database
{
    public class SQLException : Java.Lang.RuntimeException
    {
        public SQLException(string message) : base(message)
        {
        }
    }
}
