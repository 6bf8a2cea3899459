/*
 * Tells shared navigation code that HomeActivity is the home screen type on Android.
 */
using System;
using Telvimex.AccuChekConnect.Android.Presentation.Main;
using Telvimex.ObleVo.Android.Presentation.Settings.Reminders;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    public class HomeNavigationHelper : IHomeNavigationHelper
    {
        public System.Type HomeActivityType => typeof(HomeActivity);
    }
}
