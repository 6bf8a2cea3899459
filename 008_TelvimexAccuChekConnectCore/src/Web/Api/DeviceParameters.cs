/*
 * Wraps a list of DeviceParameter objects. The constructor stores the list reference as given,
 * without copying it, so null is kept as null.
 */
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
    public class DeviceParameters
    {
        // A list of DeviceParameter
        public IList<DeviceParameter> Parameters { get; private set; }

        public DeviceParameters(IList<DeviceParameter> deviceParameters)
        {
            Parameters = deviceParameters;
        }
    }
}
