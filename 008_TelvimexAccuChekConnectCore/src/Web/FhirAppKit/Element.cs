/*
 * Empty class with no members, so serializing it adds no fields.
 */
namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public class Element
    {
    }
}
