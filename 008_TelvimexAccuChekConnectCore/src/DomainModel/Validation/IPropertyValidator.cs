using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Validation
{
    /// <summary>
    /// A field that can check its own value; ValidateFields gathers the errors of every such field
    /// of an object.
    /// </summary>
    public interface IPropertyValidator
    {
        IEnumerable<string> Validate();
    }
}
