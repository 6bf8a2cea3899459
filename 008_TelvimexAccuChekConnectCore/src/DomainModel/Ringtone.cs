using System;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// A sound a reminder can play.
    /// </summary>
    public class Ringtone
    {
        public string Name { get; set; }
        public Uri ToneUri { get; set; }
    }
}
