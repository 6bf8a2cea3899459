/*
 * Carries the RACP response code and the list of collected glucose measurements to handlers of the
 * measurements-received event.
 */
using System;
using System.Collections.Generic;

namespace Telvimex.BLELib.Profile.Core
{
    public class GlucoseMeasuerementEventArgs : EventArgs 
    {
        public ResponseCode responseCode { get; set; }
        public IList<GlucoseMeasurement> measurementList { get; set; }

    }
}
