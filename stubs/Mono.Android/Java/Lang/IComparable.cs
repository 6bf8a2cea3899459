// Stand-in for java.lang.Comparable (Java.Lang.IComparable).
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Comparable", "", "")]
    public interface IComparable : IJavaObject
    {
        int CompareTo(Object another);
    }
}
