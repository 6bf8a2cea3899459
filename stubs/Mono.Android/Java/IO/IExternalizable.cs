// Stand-in for java.io.Externalizable (Java.IO.IExternalizable): a Java object that writes and reads its own serial form.
using Android.Runtime;

namespace Java.IO
{
    [Register("java/io/Externalizable", "", "")]
    public interface IExternalizable : ISerializable
    {
        void ReadExternal(IObjectInput input);

        void WriteExternal(IObjectOutput output);
    }
}
