/*
 * Builds a relative URI from a device identification by joining its model and serial numbers with
 * a dot after a slash, formatted with invariant culture.
 */
using System;
using System.Globalization;
using Telvimex.AccuChekConnect.Core.Extensions.Parameters;


namespace Telvimex.AccuChekConnect.Core.Web
{
    public static class DeviceIdUriExt
    {
        public static Uri BuildUri(this IDeviceIdentification deviceId)
        {
            deviceId.CheckParameter("deviceId");
            // Example: model 950 and serial ABC give the relative URI "/950.ABC".
            return new Uri(string.Format(CultureInfo.InvariantCulture, "/{0}.{1}", deviceId.ModelNumber, deviceId.SerialNumber), UriKind.Relative);
        }
    }
}
