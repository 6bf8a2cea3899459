// Stand-in for java.lang.Object: the base of every Java peer on the stand-in host.
namespace Java.Lang
{
    public class Object
    {
    }
}
