/*
 * Pairing settings held as a string-to-Guid map, keyed by the two constants declared here.
 */
using System;
using System.Collections.Generic;

namespace Telvimex.BLELib.Gatt
{
    public class PairConfiguration
    {
        public const string PairTiggerCharacteristics = "PairTiggerCharacteristics";

        public const string PairTiggerService = "PairTiggerService";

        public PairConfiguration()
        {
            // Created here so a new configuration starts empty rather than null.
            Configuration = new Dictionary<string, Guid>();
        }

        public Dictionary<string, Guid> Configuration { get; set; }
    }
}
