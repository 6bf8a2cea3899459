// Stand-in for java.io.ObjectOutput (Java.IO.IObjectOutput): the stream an Externalizable writes itself to.
using Android.Runtime;

namespace Java.IO
{
    [Register("java/io/ObjectOutput", "", "")]
    public interface IObjectOutput : IJavaObject
    {
    }
}
