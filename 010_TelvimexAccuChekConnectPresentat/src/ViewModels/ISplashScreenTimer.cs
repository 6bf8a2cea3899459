/*
 * Splash screen timer: call Start, and register a callback to run on expiry.
 */
using System;

namespace Telvimex.AccuChekConnect.Presentation.ViewModels
{
    public interface ISplashScreenTimer
    {
        void Start();

        void WhenExpired(Action expiredCallback);
    }
}
