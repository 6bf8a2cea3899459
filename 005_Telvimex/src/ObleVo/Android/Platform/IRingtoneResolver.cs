using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.ObleVo.Android.Platform
{
    /// <summary>
    /// Names the ringtone that an Android ringtone-manager address points at.
    /// </summary>
    public interface IRingtoneResolver
    {
        Ringtone FromManagerUri(global::Android.Net.Uri uri);
    }
}
