// Stand-in for android.os.Parcelable: on the stand-in host a parcelable travels as the object itself.
namespace Android.OS
{
    public interface IParcelable
    {
    }
}
