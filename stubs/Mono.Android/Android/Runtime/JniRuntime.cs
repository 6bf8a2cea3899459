// Stand-in for the Java VM behind JNIEnv: the in-process object table of the stand-in host.
// A JNI handle is a number that names a "Java-side" object in this table. The Java side of a
// class is a C# type: a peer registered under the Java name ([Java.Interop.JavaPeer] or
// JNIEnv.RegisterJavaPeer), a built-in (java/lang/String is System.String, java/lang/Double a
// boxed double …, arrays are C# arrays), or, for objects the app creates itself (activities,
// views …), the managed Java.Lang.Object itself. Wrappers (binding classes marked with
// [Register("java/name")]) hold a handle to their Java side; members are found on the Java side
// by Java name and JNI signature.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android.Runtime
{
    /// <summary>The Java side of a java.lang.Class object.</summary>
    internal sealed class JavaClass
    {
        internal readonly string Name;
        /// <summary>The C# type whose instances are this class's Java-side objects; null for an interface known only by name.</summary>
        internal readonly Type PeerType;
        internal JavaClass Super;

        internal JavaClass(string name, Type peerType)
        {
            Name = name;
            PeerType = peerType;
        }

        internal bool IsAssignableFrom(JavaClass other)
        {
            for (var c = other; c != null; c = c.Super)
            {
                if (c == this)
                    return true;
            }
            if (PeerType != null && other.PeerType != null && PeerType.IsAssignableFrom(other.PeerType))
                return true;
            if (other.PeerType != null && other.PeerType.GetInterfaces().Any(i => JniRuntime.JniName(i) == Name))
                return true;
            // The bindings tell Java's hierarchy too: a wrapper of the class (or a super) that implements
            // an interface or extends a class bound under this name.
            for (var c = other; c != null; c = c.Super)
            {
                foreach (var wrapper in JniRuntime.WrappersOf(c.Name))
                {
                    if (wrapper.GetInterfaces().Any(i => Bound(i) == Name))
                        return true;
                    for (Type t = wrapper.BaseType; t != null; t = t.BaseType)
                    {
                        if (Bound(t) == Name)
                            return true;
                    }
                }
            }
            return false;
        }

        static string Bound(Type t)
        {
            return t.GetCustomAttribute<RegisterAttribute>(false)?.Name;
        }

        internal bool IsInstance(object instance)
        {
            if (PeerType == typeof(object))
                return true;
            if (PeerType != null && PeerType.IsInstanceOfType(instance))
                return true;
            return IsAssignableFrom(JniRuntime.ClassOf(instance));
        }

        public override string ToString()
        {
            return Name.Replace('/', '.');
        }
    }

    /// <summary>A method or field found on a Java class; its id is the handle JNIEnv hands out.</summary>
    internal sealed class JavaMember
    {
        internal JavaClass Class;
        internal string Name;
        internal string Signature;
        internal bool IsStatic;
        internal MemberInfo Member;
        internal IntPtr Id;
    }

    internal static class JniRuntime
    {
        sealed class Ref
        {
            internal object Target;
            internal WeakReference Weak;
        }

        static readonly object gate = new object();
        /// <summary>
        /// Every reference is an entry in this one table, numbered upward from 0x10000. Local,
        /// global and weak references differ only in whether Target or Weak holds the object. A
        /// local reference stays valid until it is deleted, instead of ending when the native frame
        /// returns as in JNI.
        /// </summary>
        static readonly Dictionary<long, Ref> refs = new Dictionary<long, Ref>();
        static long nextHandle = 0x10000;
        static readonly ConditionalWeakTable<object, WeakReference<Java.Lang.Object>> wrappers = new ConditionalWeakTable<object, WeakReference<Java.Lang.Object>>();

        static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass>();
        static readonly Dictionary<Type, JavaClass> classesByType = new Dictionary<Type, JavaClass>();
        static readonly Dictionary<string, Type> peers = new Dictionary<string, Type>();
        static readonly Dictionary<Type, string> peerNames = new Dictionary<Type, string>();
        static readonly Dictionary<string, List<Type>> registered = new Dictionary<string, List<Type>>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        static readonly List<JavaMember> members = new List<JavaMember>();
        static readonly Dictionary<string, JavaMember> memberCache = new Dictionary<string, JavaMember>();

        static readonly Dictionary<string, Type> builtins = new Dictionary<string, Type>
        {
            { "java/lang/Object", typeof(object) },
            { "java/lang/String", typeof(string) },
            { "java/lang/CharSequence", typeof(string) },
            { "java/lang/Boolean", typeof(bool) },
            { "java/lang/Byte", typeof(sbyte) },
            { "java/lang/Character", typeof(char) },
            { "java/lang/Short", typeof(short) },
            { "java/lang/Integer", typeof(int) },
            { "java/lang/Long", typeof(long) },
            { "java/lang/Float", typeof(float) },
            { "java/lang/Double", typeof(double) },
            { "java/lang/Class", typeof(JavaClass) },
            { "java/util/List", typeof(System.Collections.IList) },
            { "java/util/ArrayList", typeof(System.Collections.IList) },
        };

        // ---- references ----

        internal static IntPtr NewRef(object target, bool weak = false)
        {
            if (target == null)
                return IntPtr.Zero;
            lock (gate)
            {
                long id = ++nextHandle;
                refs[id] = weak ? new Ref { Weak = new WeakReference(target) } : new Ref { Target = target };
                return new IntPtr(id);
            }
        }

        internal static object Get(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (gate)
            {
                // JNI leaves the use of a deleted reference undefined; this stub throws
                // ArgumentException instead.
                if (!refs.TryGetValue(handle.ToInt64(), out var r))
                    throw new ArgumentException("JNI: use of deleted or invalid reference 0x" + handle.ToInt64().ToString("x"), nameof(handle));
                return r.Target ?? r.Weak.Target;
            }
        }

        internal static void Delete(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return;
            // A handle that is unknown or already deleted is ignored here, a case that JNI leaves
            // undefined.
            lock (gate)
                refs.Remove(handle.ToInt64());
        }

        internal static bool IsLive(IntPtr handle)
        {
            lock (gate)
                return handle != IntPtr.Zero && refs.ContainsKey(handle.ToInt64());
        }

        // ---- wrappers (managed objects that stand for a Java-side object) ----

        internal static void SetWrapper(object instance, Java.Lang.Object wrapper)
        {
            if (instance == null || instance == (object) wrapper)
                return;
            lock (gate)
                wrappers.AddOrUpdate(instance, new WeakReference<Java.Lang.Object>(wrapper));
        }

        internal static void RemoveWrapper(object instance, Java.Lang.Object wrapper)
        {
            if (instance == null)
                return;
            lock (gate)
            {
                if (wrappers.TryGetValue(instance, out var w) && w.TryGetTarget(out var current) && current == wrapper)
                    wrappers.Remove(instance);
            }
        }

        /// <summary>The Java-side object that a managed value stands for.</summary>
        internal static object JavaSide(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case Java.Lang.Object o:
                    return o.IsSelf ? o : Get(o.Handle);
                case Java.Lang.Throwable t:
                    return t;
                case IJavaObject j:
                    return Get(j.Handle);
                case Array a when !(a.GetType().GetElementType().IsPrimitive) && a.GetType().GetElementType() != typeof(string):
                    var copy = new object[a.Length];
                    for (int i = 0; i < copy.Length; i++)
                        copy[i] = JavaSide(a.GetValue(i));
                    return copy;
                default:
                    return value;
            }
        }

        /// <summary>Java's toString of a Java-side object: Java's text of strings, booleans and numbers, the peer's own ToString, else "class@hash".</summary>
        internal static string JavaToString(object instance)
        {
            switch (instance)
            {
                case null:
                    return null;
                case string s:
                    return s;
                case bool b:
                    return b ? "true" : "false";
                case double d:
                    // This differs from Java's Double.toString for large and small magnitudes. For
                    // 1e7, "R" gives "10000000" where Java prints "1.0E7", and for 1e-4 it gives
                    // "0.0001" where Java prints "1.0E-4".
                    return d == Math.Floor(d) && Math.Abs(d) < 1e7 ? d.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) : d.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                case float f:
                    return f == Math.Floor(f) && Math.Abs(f) < 1e7 ? f.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) : f.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                case IConvertible c when instance.GetType().IsPrimitive:
                    return c.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            var toString = instance.GetType().GetMethod("ToString", Type.EmptyTypes);
            if (toString.DeclaringType != typeof(object) && toString.DeclaringType != typeof(Java.Lang.Object))
                return instance.ToString();
            // Java's Object.toString uses hashCode(), which a class may override. This stub always
            // uses the identity hash of the C# object.
            return ClassOf(instance) + "@" + RuntimeHelpers.GetHashCode(instance).ToString("x");
        }

        /// <summary>A managed object of the given type for the Java-side object: itself, its live wrapper, or a new wrapper.</summary>
        internal static object Managed(object instance, Type type)
        {
            if (instance == null)
                return null;
            if (type == null)
                type = typeof(Java.Lang.Object);
            if (type.IsInstanceOfType(instance))
                return instance;
            lock (gate)
            {
                if (wrappers.TryGetValue(instance, out var w) && w.TryGetTarget(out var existing) && type.IsInstanceOfType(existing))
                    return existing;
            }
            Type wrapperType = WrapperType(ClassOf(instance), type);
            if (wrapperType == null)
                throw new InvalidCastException("JNI: no managed type " + type.FullName + " for Java " + ClassOf(instance) + " (" + instance.GetType().FullName + ")");
            IntPtr handle = NewRef(instance);
            try
            {
                var ctor = wrapperType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
                if (ctor == null)
                    throw new MissingMethodException(wrapperType.FullName + " has no (IntPtr, JniHandleOwnership) constructor");
                return Invoke(() => ctor.Invoke(new object[] { handle, JniHandleOwnership.DoNotTransfer }));
            }
            finally
            {
                Delete(handle);
            }
        }

        /// <summary>The most derived registered wrapper type for the class (or its supers) that fits the wanted type.</summary>
        static Type WrapperType(JavaClass cls, Type wanted)
        {
            for (var c = cls; c != null; c = c.Super)
            {
                Type best = null;
                foreach (var t in Registered(c.Name))
                {
                    Type candidate = t.IsInterface ? InvokerType(t) : t;
                    if (candidate != null && !candidate.ContainsGenericParameters && wanted.IsAssignableFrom(candidate) && !candidate.IsAbstract && (best == null || best.IsAssignableFrom(candidate)))
                        best = candidate;
                }
                if (best != null)
                    return best;
            }
            if (wanted.IsInterface)
                return InvokerType(wanted);
            if (!wanted.IsAbstract && typeof(IJavaObject).IsAssignableFrom(wanted))
                return wanted;
            return null;
        }

        static Type InvokerType(Type iface)
        {
            var reg = iface.GetCustomAttribute<RegisterAttribute>(false);
            string name = reg?.Connector;
            if (!string.IsNullOrEmpty(name))
            {
                Type t = iface.Assembly.GetType(name) ?? Type.GetType(name);
                if (t != null)
                    return t;
            }
            return iface.Assembly.GetType(iface.FullName + "Invoker");
        }

        // ---- classes ----

        /// <summary>Serves the Java class named jniName with the peer type (see JNIEnv.RegisterJavaPeer).</summary>
        internal static void RegisterPeer(string jniName, Type peerType)
        {
            lock (gate)
            {
                if (classes.TryGetValue(jniName, out var existing) && existing.PeerType != peerType)
                    throw new InvalidOperationException("JNI: " + jniName + " is already served by " + existing.PeerType);
                peers[jniName] = peerType;
                peerNames[peerType] = jniName;
            }
        }

        static volatile bool loaded = true;
        static readonly object scanGate = new object();

        static JniRuntime()
        {
            AppDomain.CurrentDomain.AssemblyLoad += (sender, e) => loaded = true;
        }

        static void Scan()
        {
            lock (scanGate)
            {
                if (loaded)
                {
                    loaded = false;
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                        Scan(asm);
                }
            }
        }

        static void Scan(Assembly asm)
        {
            if (!scanned.Add(asm))
                return;
            if (asm.IsDynamic || (asm != typeof(JniRuntime).Assembly && !asm.GetReferencedAssemblies().Any(n => n.Name == "Mono.Android")))
                return;
            Type[] types;
            try
            {
                types = asm.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            // As the Android host does at start: each binding assembly registers its Java packages.
            asm.GetType("Java.Interop.__TypeRegistrations", false)?.GetMethod("RegisterPackages", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null)?.Invoke(null, null);
            foreach (var t in types)
            {
                var peer = t.GetCustomAttribute<Java.Interop.JavaPeerAttribute>(false);
                if (peer != null)
                    RegisterPeer(peer.JniName, t);
                var reg = t.GetCustomAttribute<RegisterAttribute>(false);
                if (reg != null && (t.IsInterface || typeof(IJavaObject).IsAssignableFrom(t)))
                {
                    lock (gate)
                    {
                        if (!registered.TryGetValue(reg.Name, out var list))
                            registered[reg.Name] = list = new List<Type>();
                        list.Add(t);
                    }
                }
            }
        }

        internal static List<Type> WrappersOf(string jniName)
        {
            return Registered(jniName).FindAll(t => !t.IsInterface);
        }

        static List<Type> Registered(string jniName)
        {
            Scan();
            var found = new List<Type>();
            lock (gate)
            {
                if (registered.TryGetValue(jniName, out var list))
                    found.AddRange(list);
            }
            Type mapped = TypeManager.Lookup(jniName);
            if (mapped != null && !found.Contains(mapped))
                found.Add(mapped);
            return found;
        }

        /// <summary>The class named jniName, or null when no peer, built-in or self-served type serves it.</summary>
        internal static JavaClass FindClass(string jniName)
        {
            if (string.IsNullOrEmpty(jniName))
                return null;
            jniName = jniName.Replace('.', '/');
            lock (gate)
            {
                if (classes.TryGetValue(jniName, out var known))
                    return known;
            }
            Scan();
            Type peerType;
            lock (gate)
                peers.TryGetValue(jniName, out peerType);
            if (peerType == null && builtins.TryGetValue(jniName, out var builtin))
                peerType = builtin;
            if (peerType == null && jniName.StartsWith("[", StringComparison.Ordinal))
                peerType = TypeOfSignature(jniName);
            if (peerType == null)
            {
                // A type the stand-in (or the app) serves itself: its own managed objects are the Java side.
                var served = Registered(jniName).FirstOrDefault(IsSelfServed);
                if (served != null)
                    return ClassOf(served);
                // An interface known only by its binding: members are found on each instance.
                if (Registered(jniName).Any(t => t.IsInterface))
                    return Define(jniName, null);
                // A managed Java.Lang.Object type of the app, named after its C# name.
                var managed = ManagedTypeNamed(jniName);
                if (managed != null && managed.IsInterface)
                    return Define(jniName, managed);
                return managed == null ? null : ClassOf(managed);
            }
            return Define(jniName, peerType);
        }

        static Type ManagedTypeNamed(string jniName)
        {
            string name = jniName.Replace('/', '.').Replace('$', '+');
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || (asm != typeof(JniRuntime).Assembly && !asm.GetReferencedAssemblies().Any(n => n.Name == "Mono.Android")))
                    continue;
                Type t = asm.GetType(name, false);
                if (t != null && IsSelfServed(t) && JniName(t) == jniName)
                    return t;
            }
            if (framework == null)
            {
                var names = new Dictionary<string, Type>();
                foreach (var t in typeof(JniRuntime).Assembly.GetTypes())
                {
                    if ((t.IsInterface || IsSelfServed(t)) && !t.IsGenericType && t.IsPublic | t.IsNestedPublic)
                        names.TryAdd(JniName(t), t);
                }
                framework = names;
            }
            return framework.TryGetValue(jniName, out var served) ? served : null;
        }

        static Dictionary<string, Type> framework;

        static bool IsSelfServed(Type t)
        {
            if (t.IsInterface || !typeof(Java.Lang.Object).IsAssignableFrom(t) && !typeof(Java.Lang.Throwable).IsAssignableFrom(t))
                return false;
            var reg = t.GetCustomAttribute<RegisterAttribute>(false);
            return reg == null || !reg.DoNotGenerateAcw || t.Assembly == typeof(JniRuntime).Assembly;
        }

        static JavaClass Define(string jniName, Type peerType)
        {
            JavaClass cls;
            bool named = peerType != null && JniName(peerType) == jniName;
            lock (gate)
            {
                if (classes.TryGetValue(jniName, out var known))
                    return known;
                cls = new JavaClass(jniName, peerType);
                classes[jniName] = cls;
                if (named && !classesByType.ContainsKey(peerType))
                    classesByType[peerType] = cls;
            }
            if (peerType != null && peerType != typeof(object))
            {
                Type baseType = peerType.IsArray || peerType.IsInterface || peerType.IsValueType ? null : peerType.BaseType;
                cls.Super = baseType == null || baseType == typeof(object) || baseType == typeof(Exception) ? FindClass("java/lang/Object") : ClassOf(baseType);
            }
            else if (peerType == null)
                cls.Super = FindClass("java/lang/Object");
            return cls;
        }

        /// <summary>The class whose Java-side objects are instances of the type.</summary>
        internal static JavaClass ClassOf(Type type)
        {
            lock (gate)
            {
                if (classesByType.TryGetValue(type, out var known))
                    return known;
            }
            string name = JniName(type);
            bool served;
            lock (gate)
            {
                if (classes.TryGetValue(name, out var known))
                    return known;
                served = peers.ContainsKey(name) || builtins.ContainsKey(name) || name.StartsWith("[", StringComparison.Ordinal);
            }
            return served ? FindClass(name) : Define(name, type);
        }

        internal static JavaClass ClassOf(object instance)
        {
            if (instance == null)
                return null;
            if (instance is JavaClass)
                return FindClass("java/lang/Class");
            return ClassOf(instance.GetType());
        }

        /// <summary>The Java name of a C# type, JNI form ("java/lang/String", "[I").</summary>
        internal static string JniName(Type t)
        {
            if (t.IsArray || t.IsPrimitive)
                return TypeSignature(t);
            if (t == typeof(object))
                return "java/lang/Object";
            if (t == typeof(string))
                return "java/lang/String";
            if (t == typeof(JavaClass))
                return "java/lang/Class";
            if (typeof(System.Collections.IList).IsAssignableFrom(t) && !typeof(IJavaObject).IsAssignableFrom(t))
                return t.IsInterface ? "java/util/List" : "java/util/ArrayList";
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(IList<>) || t.GetGenericTypeDefinition() == typeof(ICollection<>)))
                return "java/util/List";
            Type boxed = Nullable.GetUnderlyingType(t);
            if (boxed != null)
                return builtins.First(b => b.Value == boxed).Key;
            Scan();
            lock (gate)
            {
                if (peerNames.TryGetValue(t, out var peerName))
                    return peerName;
            }
            var reg = t.GetCustomAttribute<RegisterAttribute>(false);
            if (reg != null)
                return reg.Name;
            if (t.Assembly == typeof(JniRuntime).Assembly && t.Namespace != null && !t.IsGenericType)
            {
                // A stand-in for a framework type: its Java name by the bindings' rule, the package
                // in lower case and an interface without its "I" (Android.Database.ICursor is
                // android/database/Cursor).
                string name = t.Name;
                if (t.IsInterface && name.Length > 1 && name[0] == 'I' && char.IsUpper(name[1]))
                    name = name.Substring(1);
                for (Type outer = t.DeclaringType; outer != null; outer = outer.DeclaringType)
                    name = outer.Name + "$" + name;
                return t.Namespace.ToLowerInvariant().Replace('.', '/') + "/" + name;
            }
            // An unregistered C# type is named after its full C# name here, so A.B.Outer+Inner
            // becomes A/B/Outer$Inner. Mono.Android by default gives the generated Java class of
            // such a type a hash-based package instead.
            return (t.FullName ?? t.Name).Replace('.', '/').Replace('+', '$');
        }

        internal static string TypeSignature(Type t)
        {
            if (t == typeof(void)) return "V";
            if (t == typeof(bool)) return "Z";
            if (t == typeof(sbyte) || t == typeof(byte)) return "B";
            if (t == typeof(char)) return "C";
            if (t == typeof(short)) return "S";
            if (t == typeof(int)) return "I";
            if (t == typeof(long)) return "J";
            if (t == typeof(float)) return "F";
            if (t == typeof(double)) return "D";
            if (t.IsArray) return "[" + TypeSignature(t.GetElementType());
            return "L" + JniName(t) + ";";
        }

        /// <summary>The C# type that holds Java values of the JNI type signature.</summary>
        static Type TypeOfSignature(string sig)
        {
            switch (sig[0])
            {
                case 'Z': return typeof(bool);
                case 'B': return typeof(sbyte);
                case 'C': return typeof(char);
                case 'S': return typeof(short);
                case 'I': return typeof(int);
                case 'J': return typeof(long);
                case 'F': return typeof(float);
                case 'D': return typeof(double);
                case '[':
                    Type element = TypeOfSignature(sig.Substring(1));
                    // Reference arrays other than String[] are all held as object[], so the Java
                    // element class is lost. A Java Integer[] and a View[] therefore share one C#
                    // type, and ClassOf reports both as [Ljava/lang/Object;.
                    return (element.IsPrimitive || element == typeof(string) ? element : typeof(object)).MakeArrayType();
                case 'L':
                    var cls = FindClass(sig.Substring(1, sig.Length - 2));
                    return cls?.PeerType ?? typeof(object);
                default:
                    return typeof(object);
            }
        }

        static string MethodSignature(MethodBase m)
        {
            var ps = m.GetParameters().Select(p => TypeSignature(p.ParameterType));
            Type ret = m is MethodInfo mi ? mi.ReturnType : typeof(void);
            return "(" + string.Concat(ps) + ")" + TypeSignature(ret);
        }

        // ---- members ----

        static string Pascal(string name)
        {
            return name.Length == 0 ? name : char.ToUpperInvariant(name[0]) + name.Substring(1);
        }

        static bool NameMatches(string csName, string javaName)
        {
            if (csName == javaName || csName == Pascal(javaName) || javaName == "hashCode" && csName == "GetHashCode")
                return true;
            // A bean accessor (getX, isX, setX) may be served by the peer's property X.
            if (csName.StartsWith("get_", StringComparison.Ordinal))
                return javaName == "get" + csName.Substring(4) || javaName == "is" + csName.Substring(4) || javaName == "get" + Pascal(csName.Substring(4)) || javaName == "is" + Pascal(csName.Substring(4));
            if (csName.StartsWith("set_", StringComparison.Ordinal))
                return javaName == "set" + csName.Substring(4) || javaName == "set" + Pascal(csName.Substring(4));
            return false;
        }

        static bool Matches(MemberInfo m, string name, string sig)
        {
            var reg = m.GetCustomAttribute<RegisterAttribute>(false);
            if (reg != null && (reg.Name == name || m is ConstructorInfo && name == "<init>" && reg.Name == ".ctor"))
                return string.IsNullOrEmpty(reg.Signature) || reg.Signature == sig;
            switch (m)
            {
                case ConstructorInfo c:
                    return name == "<init>" && MethodSignature(c) == sig;
                case MethodInfo mi:
                    return NameMatches(mi.Name, name) && MethodSignature(mi) == sig;
                case FieldInfo f:
                    return NameMatches(f.Name, name) && TypeSignature(f.FieldType) == sig;
                case PropertyInfo p:
                    return NameMatches(p.Name, name) && TypeSignature(p.PropertyType) == sig && p.GetIndexParameters().Length == 0;
            }
            return false;
        }

        static MemberInfo Lookup(Type type, string name, string sig, bool isStatic, bool field)
        {
            const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null; t = t.BaseType)
            {
                var flags = any | BindingFlags.DeclaredOnly | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
                IEnumerable<MemberInfo> candidates;
                if (field)
                    candidates = t.GetFields(flags).Cast<MemberInfo>().Concat(t.GetProperties(flags));
                else if (name == "<init>")
                    candidates = t == type ? t.GetConstructors(any | BindingFlags.Instance) : Enumerable.Empty<MemberInfo>();
                else
                    candidates = t.GetMethods(flags);
                var found = candidates.FirstOrDefault(m => Matches(m, name, sig));
                if (found != null)
                    return found;
            }
            if (!field && !isStatic && type.IsInterface)
            {
                foreach (var i in type.GetInterfaces())
                {
                    var found = i.GetMethods().FirstOrDefault(m => Matches(m, name, sig));
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        internal static IntPtr MemberId(JavaClass cls, string name, string sig, bool isStatic, bool field)
        {
            if (cls == null)
                throw new ArgumentNullException(nameof(cls), "JNI: member lookup on a null class");
            string key = (field ? "F " : "M ") + (isStatic ? "static " : "") + cls.Name + "." + name + sig;
            lock (gate)
            {
                if (memberCache.TryGetValue(key, out var cached))
                    return cached.Id;
            }
            MemberInfo info = cls.PeerType == null ? null : Lookup(cls.PeerType, name, sig, isStatic, field);
            // For an interface known only by name (PeerType null), an instance method id is handed
            // out without any check. The member is only looked up per instance in Resolve when it
            // is used. JNI's GetMethodID, by contrast, fails at once with NoSuchMethodError for a
            // method the class does not declare.
            if (info == null && (cls.PeerType != null || isStatic || field))
            {
                string what = (field ? "field " : "method ") + cls + "." + name + sig;
                if (field)
                    throw new Java.Lang.NoSuchFieldError("no " + what + " on " + cls.PeerType);
                throw new Java.Lang.NoSuchMethodError("no " + what + " on " + cls.PeerType);
            }
            var member = new JavaMember { Class = cls, Name = name, Signature = sig, IsStatic = isStatic, Member = info };
            lock (gate)
            {
                if (memberCache.TryGetValue(key, out var raced))
                    return raced.Id;
                members.Add(member);
                member.Id = new IntPtr(members.Count);
                memberCache[key] = member;
                return member.Id;
            }
        }

        internal static JavaMember Member(IntPtr id)
        {
            lock (gate)
            {
                long i = id.ToInt64();
                // An id outside 1..members.Count throws ArgumentException here, where JNI leaves a
                // bad id undefined.
                if (i < 1 || i > members.Count)
                    throw new ArgumentException("JNI: invalid method or field id " + i, nameof(id));
                return members[(int) i - 1];
            }
        }

        /// <summary>The member to use on this instance: the one found on the class, or, when the instance does not have it (an interface's method), the instance class's own.</summary>
        static MemberInfo Resolve(JavaMember m, object instance)
        {
            if (m.IsStatic || m.Member != null && m.Member.DeclaringType.IsInstanceOfType(instance))
                return m.Member;
            return Member(MemberId(ClassOf(instance), m.Name, m.Signature, false, m.Member is FieldInfo || m.Member is PropertyInfo)).Member;
        }

        // ---- calls and fields ----

        internal static T Invoke<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static object This(IntPtr jobject)
        {
            object instance = Get(jobject);
            // JNI does not define a call on a null object; this stub raises
            // Java.Lang.NullPointerException instead.
            if (instance == null)
                throw new Java.Lang.NullPointerException("JNI: call on a null object");
            return instance;
        }

        internal static object[] Arguments(MethodBase method, Func<int, JValue> args)
        {
            var ps = method.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                values[i] = FromJValue(args(i), ps[i].ParameterType);
            return values;
        }

        internal static object Call(IntPtr jobject, IntPtr jmethod, Func<int, JValue> args)
        {
            var m = Member(jmethod);
            object instance = m.IsStatic ? null : This(jobject);
            var method = (MethodInfo) Resolve(m, instance);
            object[] values = Arguments(method, args);
            return Invoke(() => method.Invoke(instance, values));
        }

        internal static IntPtr Construct(IntPtr jclass, IntPtr jmethod, Func<int, JValue> args)
        {
            var m = Member(jmethod);
            var ctor = (ConstructorInfo) m.Member;
            object[] values = Arguments(ctor, args);
            // jclass is not used here. The new object is of the C# type that declares the
            // constructor found for the id. JNI's NewObject, by contrast, allocates an object of
            // the class passed as jclass.
            return NewRef(Invoke(() => ctor.Invoke(values)));
        }

        internal static object GetField(IntPtr jobject, IntPtr jfield)
        {
            var m = Member(jfield);
            object instance = m.IsStatic ? null : This(jobject);
            var member = Resolve(m, instance);
            return member is FieldInfo f ? f.GetValue(instance) : Invoke(() => ((PropertyInfo) member).GetValue(instance));
        }

        internal static void SetField(IntPtr jobject, IntPtr jfield, JValue value)
        {
            var m = Member(jfield);
            object instance = m.IsStatic ? null : This(jobject);
            var member = Resolve(m, instance);
            if (member is FieldInfo f)
                f.SetValue(instance, FromJValue(value, f.FieldType));
            else
            {
                var p = (PropertyInfo) member;
                Invoke(() => { p.SetValue(instance, FromJValue(value, p.PropertyType)); return 0; });
            }
        }

        // ---- values ----

        internal static object FromJValue(JValue v, Type t)
        {
            if (t == typeof(bool)) return v.z;
            if (t == typeof(sbyte)) return v.b;
            if (t == typeof(byte)) return (byte) v.b;
            if (t == typeof(char)) return v.c;
            if (t == typeof(short)) return v.s;
            if (t == typeof(int)) return v.i;
            if (t == typeof(long)) return v.j;
            if (t == typeof(float)) return v.f;
            if (t == typeof(double)) return v.d;
            if (t == typeof(IntPtr)) return v.l;
            return FromJava(Get(v.l), t);
        }

        /// <summary>The Java-side object as a value of the C# type a peer member takes.</summary>
        internal static object FromJava(object instance, Type t)
        {
            if (instance == null || t.IsInstanceOfType(instance))
                return instance;
            if (typeof(System.Collections.IList).IsAssignableFrom(t) && !typeof(IJavaObject).IsAssignableFrom(t))
                return t.IsInterface ? "java/util/List" : "java/util/ArrayList";
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(IList<>) || t.GetGenericTypeDefinition() == typeof(ICollection<>)))
                return "java/util/List";
            Type boxed = Nullable.GetUnderlyingType(t);
            if (boxed != null && boxed.IsInstanceOfType(instance))
                return instance;
            if (t == typeof(string) && instance is Java.Lang.ICharSequence cs)
                return cs.ToString();
            if (t.IsArray && instance is Array a)
            {
                Type element = t.GetElementType();
                var copy = Array.CreateInstance(element, a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(FromJava(a.GetValue(i), element), i);
                return copy;
            }
            if (instance is System.Collections.IList list && !t.IsArray && t.IsGenericType && t.GetGenericArguments().Length == 1)
            {
                // A Java list handed to a peer member that takes a C# list: a copy with converted items.
                Type element = t.GetGenericArguments()[0];
                var copy = (System.Collections.IList) Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (object item in list)
                    copy.Add(FromJava(item, element));
                if (t.IsInstanceOfType(copy))
                    return copy;
            }
            if (t.IsInterface || typeof(IJavaObject).IsAssignableFrom(t))
                return Managed(instance, t);
            throw new InvalidCastException("JNI: a Java " + ClassOf(instance) + " (" + instance.GetType().FullName + ") is no " + t.FullName);
        }

        internal static T Primitive<T>(object value)
        {
            if (value is T t)
                return t;
            if (value == null)
                throw new Java.Lang.NullPointerException("JNI: null where a " + typeof(T).Name + " is expected");
            if (typeof(T) == typeof(char))
                return (T) (object) Convert.ToChar(value);
            if (typeof(T) == typeof(bool))
                return (T) (object) Convert.ToBoolean(value);
            return (T) Convert.ChangeType(value, typeof(T));
        }

        /// <summary>A new local reference to the Java side of a value a peer returned.</summary>
        internal static IntPtr ToHandle(object value)
        {
            return NewRef(JavaSide(value));
        }

        // ---- arrays ----

        internal static IntPtr NewArray(Array array, Type elementType)
        {
            if (array == null)
                return IntPtr.Zero;
            if (elementType.IsPrimitive || elementType == typeof(string))
                return NewRef(array.Clone());
            return NewRef(JavaSide(array));
        }

        internal static Array JavaArray(IntPtr handle)
        {
            object instance = Get(handle);
            if (instance == null)
                return null;
            if (instance is Array a)
                return a;
            throw new InvalidCastException("JNI: a Java " + ClassOf(instance) + " is no array");
        }

        internal static Array ManagedArray(IntPtr handle, Type elementType)
        {
            Array java = JavaArray(handle);
            if (java == null)
                return null;
            var copy = Array.CreateInstance(elementType, java.Length);
            CopyFromJava(java, copy);
            return copy;
        }

        internal static void CopyFromJava(Array java, Array managed)
        {
            Type element = managed.GetType().GetElementType();
            int n = Math.Min(java.Length, managed.Length);
            for (int i = 0; i < n; i++)
            {
                object v = java.GetValue(i);
                if (element.IsPrimitive && v != null && v.GetType() != element)
                    v = element == typeof(byte) && v is sbyte sb ? (byte) sb : element == typeof(sbyte) && v is byte ub ? (sbyte) ub : Convert.ChangeType(v, element);
                else if (!element.IsPrimitive)
                    v = FromJava(v, element);
                managed.SetValue(v, i);
            }
        }

        internal static void CopyToJava(Array managed, Array java)
        {
            Type element = java.GetType().GetElementType();
            int n = Math.Min(java.Length, managed.Length);
            for (int i = 0; i < n; i++)
            {
                object v = managed.GetValue(i);
                if (element.IsPrimitive && v != null && v.GetType() != element)
                    v = element == typeof(byte) && v is sbyte sb ? (byte) sb : element == typeof(sbyte) && v is byte ub ? (sbyte) ub : Convert.ChangeType(v, element);
                else if (!element.IsPrimitive)
                    v = JavaSide(v);
                java.SetValue(v, i);
            }
        }
    }
}
