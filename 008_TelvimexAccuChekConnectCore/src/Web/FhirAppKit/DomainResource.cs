/*
 * Concrete base whose ResourceType and Type stay null unless subclasses override them.
 */
namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public class DomainResource : Resource
    {
        public override string ResourceType { get; }

        public override string Type { get; }
    }
}
