/*
 * Low and high unsigned 16-bit bounds of a target range.
 */
using System;

namespace Telvimex.BLELib.Profile.Core
{
    public class RPCTargetRange
    {
        public UInt16 LowRange { get; set; }

        public UInt16 HighRange { get; set; }
	}
}
