// Stand-in for java.io.Serializable (Java.IO.ISerializable): a marker of Java classes whose objects may be serialized.
using Android.Runtime;

namespace Java.IO
{
    [Register("java/io/Serializable", "", "")]
    public interface ISerializable : IJavaObject
    {
    }
}
