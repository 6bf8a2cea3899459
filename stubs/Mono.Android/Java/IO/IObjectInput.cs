// Stand-in for java.io.ObjectInput (Java.IO.IObjectInput): the stream an Externalizable reads itself from.
using Android.Runtime;

namespace Java.IO
{
    [Register("java/io/ObjectInput", "", "")]
    public interface IObjectInput : IJavaObject
    {
    }
}
