// Stand-in for Java.Interop.ExportAttribute: exposes a managed method to Java under a Java name
// (android:onClick handlers, JavaScript interfaces); the host finds such methods by that name.
using System;

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute()
        {
        }

        public ExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string SuperArgumentsString { get; set; }

        public Type[] Throws { get; set; }
    }
}
