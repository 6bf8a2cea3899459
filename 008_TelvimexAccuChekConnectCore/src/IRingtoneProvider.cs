using System;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core
{
    /// <summary>
    /// The reminder sounds the platform offers.
    /// </summary>
    public interface IRingtoneProvider
    {
        IEnumerable<Ringtone> GetRingtones();
        Ringtone GetDefault();
        string GetRingtoneNameByUri(Uri uri);
    }
}
