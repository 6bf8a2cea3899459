/*
 * Event data for a finished meal time request: the RACP response code and the records collected.
 */
using System;
using System.Collections.Generic;

namespace Telvimex.BLELib.Profile.Core
{
    public class RpcMealTimeMeasuerementEventArgs:EventArgs
    {
        public ResponseCode responseCode { get; set; } //Racp response
        public IList<RpcMealTime> measurementList { get; set; } //records that processed
    }
}
