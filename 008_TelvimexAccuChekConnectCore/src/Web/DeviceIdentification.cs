/*
 * Supplies the device identity sent to the server: a fixed model number, the brand name from web
 * settings, and the per-install unique id used as the serial number.
 */
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public class DeviceIdentification : IDeviceIdentification
    {
        private readonly IApplicationMetadata _metadata;
        private readonly IWebSettings _webSettings;

        public string ModelNumber { get { return "950"; } }
        public string BrandName { get { return _webSettings.DeviceModelName; } }
        public string SerialNumber { get { return _metadata.AppInstallUniqueId; } }

        public DeviceIdentification(IApplicationMetadata metadata, IWebSettings webSettings)
        {
            _metadata = metadata;
            _webSettings = webSettings;
        }
    }
}
