/*
 * Parses a Java serialization stream in two passes: ReadContent and its helpers walk the bytes
 * into raw ClassDesc, StreamObject, StreamEnum, string and object[] values while numbering each
 * new element in _handles so back-references resolve, then Rebuild turns that raw graph into
 * managed objects. Rebuild keys finished results by reference identity in a dictionary filled
 * before children are visited, so shared and cyclic references come out as one object. Peers are
 * created with Activator and filled by Set, which converts each value with To to the member's
 * declared type. ReadObject is the only entry point, and each instance reads one buffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using GregorianCalendar = Java.Util.GregorianCalendar;

namespace Com.Telvimex.Peers
{
    /// <summary>
    /// Reads what the previous app wrote with Java's ObjectOutputStream (its serialized settings,
    /// time blocks and calculator records), in the stream format of the Java Object Serialization
    /// Specification, and rebuilds the objects as the peers served under their Java class names:
    /// each serialized field is set on the peer's field of the same name (else its property, else
    /// its setter). Boxed numbers, strings, ArrayList and GregorianCalendar become their C# or
    /// stand-in counterparts.
    /// </summary>
    internal sealed class JavaObjectInput
    {
        /// <summary>
        /// Each stream starts with these two big-endian 16-bit values; handles in TcReference
        /// elements are offset by BaseWireHandle, so the first registered element is referred to as
        /// 0x7E0000.
        /// </summary>
        private const ushort Magic = 0xACED;
        private const ushort Version = 5;
        private const int BaseWireHandle = 0x7E0000;

        /// <summary>
        /// Tag bytes that open each stream element; ReadContent dispatches on them.
        /// </summary>
        private const byte TcNull = 0x70;
        private const byte TcReference = 0x71;
        private const byte TcClassDesc = 0x72;
        private const byte TcObject = 0x73;
        private const byte TcString = 0x74;
        private const byte TcArray = 0x75;
        private const byte TcClass = 0x76;
        private const byte TcBlockData = 0x77;
        private const byte TcEndBlockData = 0x78;
        private const byte TcReset = 0x79;
        private const byte TcBlockDataLong = 0x7A;
        private const byte TcLongString = 0x7C;
        private const byte TcEnum = 0x7E;

        /// <summary>
        /// Bits of a class descriptor's flag byte: ScWriteMethod marks class data followed by
        /// writeObject output, and ReadObjectBody rejects data lacking ScSerializable or carrying
        /// ScExternalizable.
        /// </summary>
        private const byte ScWriteMethod = 0x01;
        private const byte ScSerializable = 0x02;
        private const byte ScExternalizable = 0x04;

        private readonly BinaryReader _in;
        /// <summary>
        /// Index i holds the i-th element registered by NewHandle; the order must equal the
        /// writer's, since a reference names an element only by this position.
        /// </summary>
        private readonly List<object> _handles = new List<object>();

        private JavaObjectInput(byte[] data)
        {
            // BinaryReader reads multi-byte values little-endian, so the big-endian helpers below
            // assemble them from single bytes; the MemoryStream underneath is seekable, which
            // ReadAnnotation's one-byte step back needs.
            _in = new BinaryReader(new MemoryStream(data));
        }

        /// <summary>
        /// The first object of the stream; InvalidDataException for bytes that are no (readable)
        /// serialization stream.
        /// </summary>
        public static object ReadObject(byte[] data)
        {
            var input = new JavaObjectInput(data);
            try
            {
                if (input.ReadUShort() != Magic || input.ReadUShort() != Version)
                {
                    throw new InvalidDataException("Not a Java serialization stream");
                }

                // Only the first element is read; anything after it in the buffer is ignored.
                return Rebuild(input.ReadContent(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            }
            catch (EndOfStreamException e)
            {
                // ReadByte past the end throws EndOfStreamException anywhere in the parse; it
                // surfaces as InvalidDataException, like the format errors thrown inside.
                throw new InvalidDataException("Truncated Java serialization stream", e);
            }
        }

        // ---- the stream ----

        private sealed class ClassDesc
        {
            public string Name;
            public byte Flags;
            /// <summary>
            /// Field type codes with names, in the order the descriptor lists them, which is also
            /// the order their values follow in each object's class data.
            /// </summary>
            public List<KeyValuePair<char, string>> Fields = new List<KeyValuePair<char, string>>();
            /// <summary>
            /// Null for the topmost serializable class, which ends the chain ReadObjectBody walks.
            /// </summary>
            public ClassDesc Super;
        }

        /// <summary>An object as the stream holds it: its class and the field values of each class in its hierarchy.</summary>
        private sealed class StreamObject
        {
            public ClassDesc Class;
            /// <summary>
            /// Field values of every class in the hierarchy share this one map keyed by field name;
            /// a subclass field with a superclass field's name replaces that value because
            /// subclasses are read later.
            /// </summary>
            public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
            /// <summary>
            /// Objects written by writeObject methods of any class in the hierarchy, in stream
            /// order; block data is skipped, not kept.
            /// </summary>
            public readonly List<object> Annotation = new List<object>();
        }

        private sealed class StreamEnum
        {
            public ClassDesc Class;
            public string Constant;
        }

        private ushort ReadUShort()
        {
            // Big-endian: bytes 0x01 then 0x02 give 0x0102, that is 258; the left operand is read
            // first because C# evaluates left to right.
            return (ushort)((_in.ReadByte() << 8) | _in.ReadByte());
        }

        private int ReadInt()
        {
            return (_in.ReadByte() << 24) | (_in.ReadByte() << 16) | (_in.ReadByte() << 8) | _in.ReadByte();
        }

        private long ReadLong()
        {
            // The low half is cast to uint so its sign does not spread into the high bits: high 1
            // and low -1 give 0x1FFFFFFFF, that is 8589934591.
            return ((long)ReadInt() << 32) | (uint)ReadInt();
        }

        private string ReadUtf(long length)
        {
            // Java's modified UTF-8 differs from UTF-8 only for NUL and supplementary characters.
            return Encoding.UTF8.GetString(_in.ReadBytes(checked((int)length)));
        }

        private int NewHandle(object value)
        {
            _handles.Add(value);
            return _handles.Count - 1;
        }

        private object Handle()
        {
            // Wire handles are offsets from BaseWireHandle: a reference carrying 0x007E0002 names
            // index 2, the third registered element; indexes outside the list, such as ones
            // cleared by TcReset, throw.
            int index = ReadInt() - BaseWireHandle;
            if (index < 0 || index >= _handles.Count)
            {
                throw new InvalidDataException("Bad handle in Java serialization stream");
            }

            return _handles[index];
        }

        private object ReadContent()
        {
            byte tc = _in.ReadByte();
            switch (tc)
            {
                case TcNull:
                    return null;
                case TcReference:
                    return Handle();
                case TcString:
                {
                    // A short string's length is a 16-bit count of encoded bytes, a TcLongString's
                    // a 64-bit count; both register the string as a new handle.
                    var s = ReadUtf(ReadUShort());
                    NewHandle(s);
                    return s;
                }
                case TcLongString:
                {
                    var s = ReadUtf(ReadLong());
                    NewHandle(s);
                    return s;
                }
                case TcClassDesc:
                    return ReadClassDescBody();
                case TcClass:
                {
                    // A class element gets its own handle after its descriptor's, so the same
                    // ClassDesc is registered twice and either handle resolves to it.
                    var desc = ReadClassDesc();
                    NewHandle(desc);
                    return desc;
                }
                case TcObject:
                    return ReadObjectBody();
                case TcArray:
                    return ReadArrayBody();
                case TcEnum:
                {
                    // The enum's handle is registered before its constant name is read, because
                    // the name string takes the next handle number.
                    var e = new StreamEnum { Class = ReadClassDesc() };
                    NewHandle(e);
                    e.Constant = (string)ReadContent();
                    return e;
                }
                case TcReset:
                    // A reset discards all handles, so later references count from BaseWireHandle
                    // again; the element after the reset is returned in its place.
                    _handles.Clear();
                    return ReadContent();
                default:
                    throw new InvalidDataException("Unsupported Java serialization element 0x" + tc.ToString("x2"));
            }
        }

        private ClassDesc ReadClassDesc()
        {
            object content = ReadContent();
            // TcNull yields null here, which is how a descriptor chain ends.
            if (content == null || content is ClassDesc)
            {
                return (ClassDesc)content;
            }

            throw new InvalidDataException("Class description expected");
        }

        private ClassDesc ReadClassDescBody()
        {
            var desc = new ClassDesc { Name = ReadUtf(ReadUShort()) };
            ReadLong(); // serialVersionUID
            // Registered after the name and serialVersionUID but before the flags and fields,
            // matching the writer's numbering.
            NewHandle(desc);
            desc.Flags = _in.ReadByte();
            int count = ReadUShort();
            for (int i = 0; i < count; i++)
            {
                char type = (char)_in.ReadByte();
                string name = ReadUtf(ReadUShort());
                if (type == 'L' || type == '[')
                {
                    // Object and array fields carry their type's class name as a string element;
                    // it is read only to keep the position and the handle numbering right.
                    ReadContent(); // the field's class name
                }

                desc.Fields.Add(new KeyValuePair<char, string>(type, name));
            }

            // Class annotations are read, registering their handles, and dropped.
            ReadAnnotation(null);
            desc.Super = ReadClassDesc();
            return desc;
        }

        private StreamObject ReadObjectBody()
        {
            var obj = new StreamObject { Class = ReadClassDesc() };
            // Registered before any field value is read, so a field that refers back to this
            // object resolves to it.
            NewHandle(obj);
            var hierarchy = new List<ClassDesc>();
            for (var c = obj.Class; c != null; c = c.Super)
            {
                // Inserting at the front reverses the Super chain: for C extending B extending A,
                // C, B, A becomes A, B, C, the order in which the stream writes class data,
                // topmost class first.
                hierarchy.Insert(0, c);
            }

            foreach (var c in hierarchy)
            {
                // Only default serializable class data can be read; a descriptor without the
                // serializable bit or with the externalizable bit throws.
                if ((c.Flags & ScExternalizable) != 0 || (c.Flags & ScSerializable) == 0)
                {
                    throw new InvalidDataException("Unsupported class data of " + c.Name);
                }

                foreach (var field in c.Fields)
                {
                    obj.Fields[field.Value] = ReadValue(field.Key);
                }

                // Classes with a writeObject method follow their fields with extra output up to
                // TcEndBlockData; the objects in it go to Annotation, which is where ArrayList's
                // elements come from.
                if ((c.Flags & ScWriteMethod) != 0)
                {
                    ReadAnnotation(obj.Annotation);
                }
            }

            return obj;
        }

        private object ReadArrayBody()
        {
            var desc = ReadClassDesc();
            int length = ReadInt();
            var array = new object[length];
            NewHandle(array);
            // The element type is the second character of the array class name: "[I" gives 'I',
            // "[Ljava.lang.String;" gives 'L', and "[[I" gives '[', read as a nested array
            // element.
            char element = desc.Name.Length > 1 ? desc.Name[1] : 'L';
            for (int i = 0; i < length; i++)
            {
                array[i] = ReadValue(element);
            }

            return array;
        }

        private object ReadValue(char type)
        {
            switch (type)
            {
                // Each case returns the boxed C# counterpart of a Java primitive: 'B' is signed,
                // and 'Z' is true for any nonzero byte.
                case 'B': return (sbyte)_in.ReadByte();
                case 'C': return (char)ReadUShort();
                case 'D': return BitConverter.Int64BitsToDouble(ReadLong());
                case 'F': return BitConverter.Int32BitsToSingle(ReadInt());
                case 'I': return ReadInt();
                case 'J': return ReadLong();
                case 'S': return (short)ReadUShort();
                case 'Z': return _in.ReadByte() != 0;
                case 'L':
                case '[':
                    return ReadContent();
                default:
                    throw new InvalidDataException("Bad field type " + type);
            }
        }

        /// <summary>What a writeObject method (or a class annotation) wrote: block data and objects, up to the end marker.</summary>
        private void ReadAnnotation(List<object> into)
        {
            while (true)
            {
                byte tc = _in.ReadByte();
                if (tc == TcEndBlockData)
                {
                    return;
                }

                if (tc == TcBlockData || tc == TcBlockDataLong)
                {
                    // TcBlockData carries a one-byte length, 0 to 255, TcBlockDataLong a four-byte
                    // one; the bytes are skipped.
                    int length = tc == TcBlockData ? _in.ReadByte() : ReadInt();
                    _in.ReadBytes(length);
                    continue;
                }

                // Any other tag opens an object element: stepping back one byte lets ReadContent
                // read that tag itself.
                _in.BaseStream.Position--;
                var content = ReadContent();
                // With into null the element is still read, which registers its handles, but it is
                // discarded.
                into?.Add(content);
            }
        }

        // ---- the objects ----

        private static object Rebuild(object content, Dictionary<object, object> done)
        {
            // Strings and boxed primitives are returned as they are and never entered in done.
            if (content == null || content is string || content.GetType().IsPrimitive)
            {
                return content;
            }

            // done maps raw elements to their rebuilt results by identity, so an element reached
            // twice, or through a cycle, rebuilds once.
            if (done.TryGetValue(content, out var known))
            {
                return known;
            }

            object result;
            switch (content)
            {
                case StreamEnum e:
                    // A serialized enum holds only its constant's name; the peer type's public
                    // static field of that name supplies the instance, and a name with no such
                    // field throws.
                    result = PeerType(e.Class.Name).GetField(e.Constant, BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
                        ?? throw new InvalidDataException("No constant " + e.Constant + " in " + e.Class.Name);
                    break;
                case object[] array:
                    var items = new object[array.Length];
                    // Entered in done before the items are rebuilt, so an item that refers back to
                    // this array gets the new array.
                    done[content] = items;
                    for (int i = 0; i < array.Length; i++)
                    {
                        items[i] = Rebuild(array[i], done);
                    }

                    return items;
                case StreamObject o:
                    result = RebuildObject(o, done);
                    break;
                default:
                    throw new InvalidDataException("Unsupported serialized value " + content.GetType().Name);
            }

            done[content] = result;
            return result;
        }

        private static object RebuildObject(StreamObject o, Dictionary<object, object> done)
        {
            switch (o.Class.Name)
            {
                case "java.lang.Integer":
                case "java.lang.Long":
                case "java.lang.Double":
                case "java.lang.Float":
                case "java.lang.Short":
                case "java.lang.Byte":
                case "java.lang.Boolean":
                case "java.lang.Character":
                    // Boxed Java numbers, Boolean and Character keep their primitive in the field
                    // value, already boxed by ReadValue, so an Integer becomes an int.
                    return o.Fields["value"];
                case "java.util.ArrayList":
                    var list = new List<object>();
                    // Registered before the elements for cyclic references; the elements come from
                    // the writeObject objects in Annotation, in order.
                    done[o] = list;
                    foreach (var item in o.Annotation)
                    {
                        list.Add(Rebuild(item, done));
                    }

                    return list;
                case "java.util.GregorianCalendar":
                    // The zone comes from the ID field of the serialized zone object when there is
                    // one, otherwise the default zone; the serialized time field fixes the
                    // instant.
                    var zone = o.Fields.TryGetValue("zone", out var z) && z is StreamObject zoneObject && zoneObject.Fields.TryGetValue("ID", out var id)
                        ? Java.Util.TimeZone.GetTimeZone((string)id)
                        : Java.Util.TimeZone.Default;
                    return new GregorianCalendar(zone) { TimeInMillis = (long)o.Fields["time"] };
            }

            var type = PeerType(o.Class.Name);
            // Activator accepts a non-public parameterless constructor; the peer is entered in
            // done before its fields are set, for back-references.
            var peer = Activator.CreateInstance(type, true);
            done[o] = peer;
            foreach (var field in o.Fields)
            {
                Set(peer, field.Key, Rebuild(field.Value, done));
            }

            return peer;
        }

        private static Type PeerType(string javaName)
        {
            // Serialized names use dots and the lookup uses slashes:
            // com.telvimex.bluenileupgraderandroidcomponent.DayStatus becomes
            // com/telvimex/bluenileupgraderandroidcomponent/DayStatus, and a nested class keeps
            // its dollar sign.
            return Java.Lang.Class.ForName(javaName.Replace('.', '/')).ManagedType
                ?? throw new InvalidDataException("No class serves " + javaName);
        }

        private static void Set(object peer, string name, object value)
        {
            const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            var type = peer.GetType();
            // Property and setter names capitalize the first letter: a field startTime is looked
            // for as field startTime, then property StartTime, then a one-parameter method
            // SetStartTime.
            string pascal = char.ToUpperInvariant(name[0]) + name.Substring(1);
            var field = type.GetField(name, any);
            if (field != null)
            {
                field.SetValue(peer, To(value, field.FieldType));
                return;
            }

            var property = type.GetProperty(pascal, any);
            if (property != null && property.CanWrite)
            {
                property.SetValue(peer, To(value, property.PropertyType));
                return;
            }

            var setter = type.GetMethod("Set" + pascal, any);
            if (setter != null && setter.GetParameters().Length == 1)
            {
                setter.Invoke(peer, new[] { To(value, setter.GetParameters()[0].ParameterType) });
            }

            // A serialized field that the peer does not keep is not needed by its getters.
        }

        private static object To(object value, Type type)
        {
            // Null and values already of the target type pass through unchanged.
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }

            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            // Numeric and Boolean values convert to the primitive type, or to the type under a
            // Nullable: an int 5 into a long field becomes 5L, and true into an int becomes 1.
            if (underlying.IsPrimitive && value is IConvertible)
            {
                return Convert.ChangeType(value, underlying);
            }

            // A List<object> from an ArrayList, or an object[], going into a List<T> is copied
            // item by item into a new list of the declared type, each item converted with To.
            if (value is IList items && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items)
                {
                    list.Add(To(item, type.GetGenericArguments()[0]));
                }

                return list;
            }

            // Any other mismatch throws, which ends the whole rebuild.
            throw new InvalidDataException("A serialized " + value.GetType().Name + " does not fit " + type.Name);
        }
    }
}
