/*
 * Builds the relative request paths used by the web client, which are resolved against the
 * client's base address. The format helpers fill in path segments with invariant-culture
 * formatting, so the output does not depend on the current culture.
 */
namespace Telvimex.AccuChekConnect.Core.Web
{
    using System.Globalization;

    public static class Route
    {
        private const string BaseAssociation = "accounts/this/associations";
        public const string CreateAssociation = "accounts/this/associations";
        public const string SendData = "accounts/this/patient/data";
        public const string SendPictureFormat = "accounts/this/patient/data/entries/{0}/{1}/{2}/image/{3}";
        public const string GetLatestClientSoftwareVersion = "client/software/latest/info";
        private const string GetDeviceInformationFormat = "accounts/this/devices/{0}/{1}/{2}";
        private const string SendDeviceSettingsFormat = "accounts/this/devices/{0}/{1}/{2}/settings";
        private const string GetWebAccessFormat = "accounts/this/web/accesses/{0}";

        public static string SendPicture(string root, string extension, string selector, string slot)
        {
            return string.Format(CultureInfo.InvariantCulture, SendPictureFormat, root, extension, selector, slot);
        }

        /// <summary>
        /// For example, deviceType a, modelUid b and serialNumber c give
        /// accounts/this/devices/a/b/c; the values are inserted as they are, without escaping.
        /// </summary>
        public static string GetDeviceInformation(string deviceType, string modelUid, string serialNumber)
        {
            return string.Format(CultureInfo.InvariantCulture, GetDeviceInformationFormat, deviceType, modelUid, serialNumber);
        }

        public static string SendDeviceSettings(string deviceType, string modelUid, string serialNumber)
        {
            return string.Format(CultureInfo.InvariantCulture, SendDeviceSettingsFormat, deviceType, modelUid, serialNumber);
        }

        /// <summary>
        /// The enum is rendered through its ToString, so a defined member appears in the path by
        /// its name.
        /// </summary>
        public static string GetWebAccess(WebAccessTarget target)
        {
            return string.Format(CultureInfo.InvariantCulture, GetWebAccessFormat, target);
        }
    }
}
