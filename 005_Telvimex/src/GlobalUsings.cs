// The app's code stands under two root names (Telvimex.AccuChekConnect.Android and
// Telvimex.ObleVo.Android, the latter also in part 004); each half names the other's
// presentation, navigation and Java-helper types as its own, so both are seen everywhere in the app.
global using Telvimex.AccuChekConnect.Android;
global using Telvimex.AccuChekConnect.Android.Presentation;
global using Telvimex.AccuChekConnect.Android.Navigation;
global using Telvimex.AccuChekConnect.Android.JavaHelpers;
global using Telvimex.AccuChekConnect.Android.JavaHelpers.Listeners;
global using Telvimex.ObleVo.Android.Presentation;
global using Telvimex.ObleVo.Android.Navigation;
global using Telvimex.ObleVo.Android.JavaHelpers.Listeners;
