// Stand-in for android.R: the framework's own resource ids (the values Android gives them), and the
// framework layouts the adapters use, which the stand-in inflater builds in code.
using System;
using System.Reflection;

namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
            public const int List = 16908298;
            public const int Message = 16908299;
            public const int Text1 = 16908308;
            public const int Text2 = 16908309;
            public const int Title = 16908310;
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
            public const int Button3 = 16908315;
            public const int Empty = 16908292;
            public const int TabHost = 16908306;
            public const int Tabs = 16908307;
            public const int TabContent = 16908305;
            // The window's action bar: not public in android.R (apps find it by name); any id no other view has.
            public const int ActionBar = 16909000;
        }

        public sealed class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
            public const int SimpleListItemSingleChoice = 17367055;
        }

        /// <summary>The id a framework resource reference names ("@android:id/text1" → Id.Text1), or 0.</summary>
        internal static int IdOf(string kind, string name)
        {
            var holder = typeof(Resource).GetNestedType(char.ToUpperInvariant(kind[0]) + kind.Substring(1));
            if (holder == null)
            {
                return 0;
            }
            var wanted = name.Replace("_", "");
            foreach (var field in holder.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (string.Equals(field.Name, wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return (int)field.GetValue(null);
                }
            }
            return 0;
        }
    }
}
