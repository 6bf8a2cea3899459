using System.Reflection;

namespace Com.Telvimex.Peers
{
    /// <summary>
    /// The Java side of a Java enum of the previous app's component: each constant is one instance,
    /// kept in a static field named as the Java constant, so every read of a constant hands out the
    /// same object (the bindings compare constants by reference).
    /// </summary>
    public abstract class JavaEnum
    {
        private readonly string _name;
        private readonly int _ordinal;

        protected JavaEnum(string name, int ordinal)
        {
            _name = name;
            _ordinal = ordinal;
        }

        public string Name()
        {
            return _name;
        }

        public int Ordinal()
        {
            return _ordinal;
        }

        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// The constant of T named name, or null for a name T does not declare (where Java's
        /// valueOf would throw, the component's readers give null).
        /// </summary>
        public static T ValueOf<T>(string name) where T : JavaEnum
        {
            if (name == null)
            {
                return null;
            }

            var field = typeof(T).GetField(name, BindingFlags.Public | BindingFlags.Static);
            return field != null && field.FieldType == typeof(T) ? (T)field.GetValue(null) : null;
        }
    }
}
