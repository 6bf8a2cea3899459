/*
 * Network choices for picture upload; UploadOnWifiOnly is 0, the default.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public enum PictureUploadSettings
    {
        UploadOnWifiOnly,
        UploadOnWifiOrCellular,
    }
}
