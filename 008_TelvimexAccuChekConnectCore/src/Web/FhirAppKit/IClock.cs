/*
 * Supplies the current time as a DateTime through the Now property.
 */
using System;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public interface IClock
    {
        DateTime Now { get; }
    }
}
