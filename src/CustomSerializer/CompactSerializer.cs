/*
 * Writes registered types to a compact binary form by reflection and reads them back. Serialize
 * writes the top-level type id, plus the element id for an array, then calls WriteValue.
 * WriteValue branches on the type: primitives, decimal and DateTime are written directly; strings
 * and arrays get an int32 length, with -1 for null; other types get a marker byte and then their
 * ordered fields, recursing. ReadValue mirrors this step for step, so both peers need the same ids
 * for the same types and the same field layouts. The tables and field lists are static and shared
 * by all callers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace CustomSerializer
{
    /// <summary>
    /// Binary form of registered objects: a 16-bit type id, then the value. A class is written as its
    /// [FieldOrder] fields, base class first, each class in ascending FieldOrder; nested objects and
    /// array items by their declared type. Ids 1-13 are the built-in types, string and Array among them.
    /// </summary>
    public static class CompactSerializer
    {
        /// <summary>
        /// Marker written before a class or struct value: null; the declared type's fields follow;
        /// or a registered runtime type's id and value follow.
        /// </summary>
        private const byte NullValue = 0, DeclaredType = 1, RegisteredType = 2;

        private static readonly ConcurrentDictionary<int, Type> typesById = new ConcurrentDictionary<int, Type>();
        private static readonly ConcurrentDictionary<Type, int> idsByType = new ConcurrentDictionary<Type, int>();
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldsByType = new ConcurrentDictionary<Type, FieldInfo[]>();

        static CompactSerializer()
        {
            // The array order fixes the ids: string is 1, Array 2, bool 3, int 7 and DateTime 13.
            // Reordering it would change them for every peer.
            Type[] builtIn = { typeof(string), typeof(Array), typeof(bool), typeof(byte), typeof(short), typeof(ushort), typeof(int),
                typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(DateTime) };
            for (int i = 0; i < builtIn.Length; i++)
                RegisterType(i + 1, builtIn[i]);
        }

        public static void RegisterType(int id, Type type)
        {
            // Ids are written as ushort, so 0 to 65535 is accepted. Registering an id or type
            // again overwrites the earlier mapping for that key.
            if (id < 0 || id > ushort.MaxValue)
                throw new ArgumentOutOfRangeException("id", "Type ids are 16 bit.");
            typesById[id] = type;
            idsByType[type] = id;
        }

        public static IEnumerable<Type> GetRegisteredTypes()
        {
            return typesById.OrderBy(p => p.Key).Select(p => p.Value).ToArray();
        }

        public static byte[] Serialize(object obj)
        {
            Type type = obj.GetType();
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                // An array is written as the Array id and then the element type's id. An int[]
                // gives 2 then 7, so the element type itself must be registered.
                w.Write((ushort)GetId(type.IsArray ? typeof(Array) : type));
                if (type.IsArray)
                    w.Write((ushort)GetId(type.GetElementType()));
                WriteValue(w, type, obj);
                w.Flush();
                return ms.ToArray();
            }
        }

        public static object Deserialize(byte[] data)
        {
            using (BinaryReader r = new BinaryReader(new MemoryStream(data)))
            {
                Type type = GetRegisteredType(r.ReadUInt16());
                if (type == typeof(Array))
                    type = GetRegisteredType(r.ReadUInt16()).MakeArrayType();
                return ReadValue(r, type);
            }
        }

        private static int GetId(Type type)
        {
            int id;
            if (!idsByType.TryGetValue(type, out id))
                throw new SerializationException("Type not registered: " + type.FullName);
            return id;
        }

        private static Type GetRegisteredType(int id)
        {
            Type type;
            if (!typesById.TryGetValue(id, out type))
                throw new SerializationException("Unknown type id: " + id);
            return type;
        }

        private static FieldInfo[] GetFields(Type type)
        {
            // The field list is computed once per type and cached; it includes non-public fields.
            return fieldsByType.GetOrAdd(type, t =>
            {
                List<Type> chain = new List<Type>();
                // The chain is built root first, so base-class fields come before derived ones.
                for (Type c = t; c != null && c != typeof(object); c = c.BaseType)
                    chain.Insert(0, c);
                // Only fields with FieldOrderAttribute are kept, and they are sorted within each
                // class. A base with orders 1 and 2 and a derived class with order 1 give base 1,
                // base 2, derived 1.
                return chain.SelectMany(c => c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Select(f => new { f, a = f.GetCustomAttribute<FieldOrderAttribute>() })
                        .Where(x => x.a != null)
                        .OrderBy(x => x.a.Order)
                        .Select(x => x.f))
                    .ToArray();
            });
        }

        private static void WriteValue(BinaryWriter w, Type type, object value)
        {
            // An enum is written as its underlying integer, so an int-based enum costs 4 bytes.
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
                value = Convert.ChangeType(value, type);
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: w.Write((bool)value); return;
                case TypeCode.Byte: w.Write((byte)value); return;
                case TypeCode.SByte: w.Write((sbyte)value); return;
                case TypeCode.Int16: w.Write((short)value); return;
                case TypeCode.UInt16: w.Write((ushort)value); return;
                // A char is written as its 2-byte UTF-16 code unit.
                case TypeCode.Char: w.Write((ushort)(char)value); return;
                case TypeCode.Int32: w.Write((int)value); return;
                case TypeCode.UInt32: w.Write((uint)value); return;
                case TypeCode.Int64: w.Write((long)value); return;
                case TypeCode.UInt64: w.Write((ulong)value); return;
                case TypeCode.Single: w.Write((float)value); return;
                case TypeCode.Double: w.Write((double)value); return;
                case TypeCode.Decimal: w.Write((decimal)value); return;
                // ToBinary packs the Kind together with the ticks into one int64.
                case TypeCode.DateTime: w.Write(((DateTime)value).ToBinary()); return;
                // The length is the UTF-8 byte count, not the character count. "é" takes 4 bytes
                // of length plus 2 bytes of text.
                case TypeCode.String:
                    if (value == null)
                        w.Write(-1);
                    else
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes((string)value);
                        w.Write(bytes.Length);
                        w.Write(bytes);
                    }
                    return;
            }
            // TimeSpan has TypeCode.Object, so it is matched explicitly before the class path.
            if (type == typeof(TimeSpan))
            {
                w.Write(((TimeSpan)value).Ticks);
                return;
            }
            if (type.IsArray)
            {
                Array array = (Array)value;
                w.Write(array == null ? -1 : array.Length);
                // A byte[] is written as one raw block. Other arrays are written item by item
                // against the element's declared type.
                if (array is byte[])
                    w.Write((byte[])array);
                else if (array != null)
                    foreach (object item in array)
                        WriteValue(w, type.GetElementType(), item);
                return;
            }

            // other classes and structs: a marker byte, then the fields
            Type actual = value == null ? null : value.GetType();
            int id;
            if (value == null)
                w.Write(NullValue);
            else if (actual != type && idsByType.TryGetValue(actual, out id))
            {
                w.Write(RegisteredType);
                w.Write((ushort)id);
                WriteValue(w, actual, value);
            }
            else
            {
                w.Write(DeclaredType);
                foreach (FieldInfo f in GetFields(type))
                    WriteValue(w, f.FieldType, f.GetValue(value));
            }
        }

        private static object ReadValue(BinaryReader r, Type type)
        {
            if (type.IsEnum)
                return Enum.ToObject(type, ReadValue(r, Enum.GetUnderlyingType(type)));
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return r.ReadBoolean();
                case TypeCode.Byte: return r.ReadByte();
                case TypeCode.SByte: return r.ReadSByte();
                case TypeCode.Int16: return r.ReadInt16();
                case TypeCode.UInt16: return r.ReadUInt16();
                case TypeCode.Char: return (char)r.ReadUInt16();
                case TypeCode.Int32: return r.ReadInt32();
                case TypeCode.UInt32: return r.ReadUInt32();
                case TypeCode.Int64: return r.ReadInt64();
                case TypeCode.UInt64: return r.ReadUInt64();
                case TypeCode.Single: return r.ReadSingle();
                case TypeCode.Double: return r.ReadDouble();
                case TypeCode.Decimal: return r.ReadDecimal();
                case TypeCode.DateTime: return DateTime.FromBinary(r.ReadInt64());
                case TypeCode.String:
                    int length = r.ReadInt32();
                    return length < 0 ? null : Encoding.UTF8.GetString(ReadBytes(r, length));
            }
            if (type == typeof(TimeSpan))
                return new TimeSpan(r.ReadInt64());
            if (type.IsArray)
            {
                int count = r.ReadInt32();
                if (count < 0)
                    return null;
                if (type == typeof(byte[]))
                    return ReadBytes(r, count);
                Array array = Array.CreateInstance(type.GetElementType(), count);
                for (int i = 0; i < count; i++)
                    array.SetValue(ReadValue(r, type.GetElementType()), i);
                return array;
            }

            // This must match the marker order in WriteValue.
            byte marker = r.ReadByte();
            if (marker == NullValue)
                return null;
            if (marker == RegisteredType)
                return ReadValue(r, GetRegisteredType(r.ReadUInt16()));
            // Fields are set in the same GetFields order the writer used.
            object obj = CreateInstance(type);
            foreach (FieldInfo f in GetFields(type))
                f.SetValue(obj, ReadValue(r, f.FieldType));
            return obj;
        }

        private static byte[] ReadBytes(BinaryReader r, int count)
        {
            byte[] bytes = r.ReadBytes(count);
            // BinaryReader.ReadBytes returns fewer bytes at the end of the stream instead of
            // throwing. This check turns a truncated payload into an exception.
            if (bytes.Length != count)
                throw new EndOfStreamException();
            return bytes;
        }

        private static object CreateInstance(Type type)
        {
            // A reference type with no parameterless constructor, public or not, is created
            // without running any constructor or field initializer.
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return FormatterServices.GetUninitializedObject(type);
        }
    }
}
