using Telvimex.AccuChekConnect.Core.Web.Api;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    /// <summary>
    /// The root element of the CDF records the app writes (see the core's CdfDataFormat).
    /// </summary>
    public class CdfRootProvider : ICdfRootProvider
    {
        public string GetRoot()
        {
            return "CoSoDataFormat";
        }
    }
}
