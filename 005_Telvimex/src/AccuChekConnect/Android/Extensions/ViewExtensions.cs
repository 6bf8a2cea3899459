/*
 * Fills fields marked with InjectViewAttribute with views looked up by id. Each public overload
 * only supplies a lookup function for its host (a view, an activity, the activity interface or a
 * fragment), and the private method does the reflection over the host's fields.
 */
using System.Linq;
using Android.App;
using Android.Views;
using AndroidX.Fragment.App;
using Telvimex.AccuChekConnect.Android.Presentation;

namespace Telvimex.AccuChekConnect.Android.Extensions
{
    public static class ViewExtensions
    {
        public static void InjectViews(this View target)
        {
            InjectViews(target.FindViewById, target);
        }

        public static void InjectViews(this Activity target)
        {
            InjectViews(target.FindViewById, target);
        }

        public static void InjectViews(this IActivity target)
        {
            InjectViews(target.FindViewById, target);
        }

        public static void InjectViews(this Fragment target)
        {
            // Uses the fragment's root view, so this must run once that view exists; a null View
            // throws.
            InjectViews(target.View.FindViewById, target);
        }

        private static void InjectViews(System.Func<int, View> viewFinder, object target)
        {
            // Only non-public instance fields are scanned, and GetFields here does not return
            // private fields declared on a base class.
            target.GetType()
                .GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Where(f => f.CustomAttributes.Any(c => c.AttributeType == typeof(InjectViewAttribute)))
                .Select(f => new { field = f, attr = f.CustomAttributes.Single(a => a.AttributeType == typeof(InjectViewAttribute)) })
                .ToList()
                .ForEach(f =>
                {
                    // The attribute's first constructor argument must be the int view id; whatever
                    // the finder returns, null included, is stored in the field.
                    int viewId = (int)f.attr.ConstructorArguments.First().Value;
                    View view = viewFinder(viewId);
                    f.field.SetValue(target, view);
                });
        }
    }
}
