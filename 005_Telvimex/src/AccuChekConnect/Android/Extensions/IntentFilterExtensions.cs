/*
 * Registers an action named package + "." + the type's full name, the same string SetAction<T>
 * puts on an Intent.
 */
using Android.Content;

namespace Telvimex.AccuChekConnect.Android.Extensions
{
    public static class IntentFilterExtensions
    {
        public static void AddAction<T>(this IntentFilter target, Context context)
        {
            var package = context.PackageName;
            var type = typeof(T).FullName;
            target.AddAction(package + "." + type);
        }
    }
}
