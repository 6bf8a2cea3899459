// Stand-in for android.content.ComponentName: a package and the class name of a component in it.
using System;

namespace Android.Content
{
    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className)
        {
            PackageName = packageName;
            ClassName = className;
        }

        /// <summary>
        /// The class name here is the C# full type name, unlike Xamarin.Android, which uses the
        /// Java name of the type's generated wrapper class.
        /// </summary>
        public ComponentName(Context context, Type type)
            : this(context.PackageName, type.FullName)
        {
            Type = type;
        }

        internal ComponentName(string packageName, Type type)
            : this(packageName, type.FullName)
        {
            Type = type;
        }

        public ComponentName(Context context, string className)
            : this(context.PackageName, className)
        {
        }

        public string PackageName { get; }

        public string ClassName { get; }

        /// <summary>The C# class of the component when it was named by type, else null.</summary>
        public Type Type { get; }

        public string FlattenToString()
        {
            return PackageName + "/" + ClassName;
        }

        public override bool Equals(object obj)
        {
            return obj is ComponentName other && other.PackageName == PackageName && other.ClassName == ClassName;
        }

        public override int GetHashCode()
        {
            return FlattenToString().GetHashCode();
        }

        public override string ToString()
        {
            return "ComponentInfo{" + FlattenToString() + "}";
        }
    }
}
