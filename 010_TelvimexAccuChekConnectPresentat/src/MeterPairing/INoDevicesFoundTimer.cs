/*
 * Timer contract: call Start, then handle Expired when it fires.
 */
using System;

namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    public interface INoDevicesFoundTimer
    {
        event EventHandler Expired;

        void Start();
    }
}
