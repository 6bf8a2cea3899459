/*
 * Event data for a stored error request: the DACP response code and the records it returned.
 */
using Telvimex.BLELib.Profile.Core.Dacp;

namespace Telvimex.BLELib.Profile.Core
{
    using System;
    using System.Collections.Generic;

    public class RpcStoredErrorDataEventArgs : EventArgs
    {
        public DacpResponseCode responseCode { get; set; } //Dacp response
        public IList<StoredErrorRecord> recordList { get; set; } //records that processed
    }

}
