/*
 * Names the two layouts the interface can take, phone and tablet.
 */
namespace Telvimex.AccuChekConnect.Core
{
    public enum UserInterfaceType
    {
        Phone,
        Tablet
    }
}
