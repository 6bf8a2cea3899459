// Stand-in for Android.Runtime.RegisterAttribute: ties a managed type or member to its Java name and JNI signature.
// On the stand-in host the JNI table reads it to find wrapper types by Java name, and to match
// members of Java peers whose C# name or signature differ from the Java one.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Enum | AttributeTargets.Struct, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
            : this(name)
        {
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }

        public string Signature { get; set; }

        public string Connector { get; set; }

        public bool DoNotGenerateAcw { get; set; }

        public int ApiSince { get; set; }
    }
}
