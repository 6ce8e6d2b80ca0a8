/*
 * Deep-copies and compares objects by running them through BinaryFormatter. CopyFieldsByName
 * copies matching public fields between objects, possibly of different types, by reflection.
 */
namespace Shared
{
    using System;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Runtime.Serialization;
    using System.Reflection;
    using System.IO;

    public static class ObjectCloner
    {
        public static T Clone<T>(T source)
        {
            if (source != null)
            {
                byte[] buffer = GetStreamFromObject(source);
                BinaryFormatter formatter = new BinaryFormatter();
                // Deserializing builds a new object graph from the bytes, giving a deep copy of
                // everything that was serialized.
                return (T)formatter.Deserialize(new MemoryStream(buffer));
            }
            else
            {
                return default(T);
            }
        }

        public static bool CompareCopies<T>(T copy1, T copy2)
        {
            byte[] b1 = GetStreamFromObject(copy1);
            byte[] b2 = GetStreamFromObject(copy2);
            // Equal only when the serialized bytes match exactly. Two nulls both give empty arrays
            // and compare equal, while null against non-null compares unequal.
            return ByteArrayCompare(b1, b2);
        }

        private static byte[] GetStreamFromObject<T>(T obj)
        {
            MemoryStream storeStream = new MemoryStream();
            if (obj != null)
            {
                // Tests the declared type T, not obj's runtime type; a non-serializable object
                // reached through T fails inside Serialize instead.
                if (!typeof(T).IsSerializable)
                {
                    throw new ArgumentException("The type must be serializable.", typeof(T).ToString());
                }

                IFormatter formatter = new BinaryFormatter();
                using (storeStream)
                {
                    formatter.Serialize(storeStream, obj);
                }
            }

            // ToArray still works after the using block has disposed the MemoryStream.
            return storeStream.ToArray();
        }

        private static bool ByteArrayCompare(byte[] a1, byte[] a2)
        {
            if (a1.Length != a2.Length)
            {
                return false;
            }

            for (int i = 0; i < a1.Length; i++)
            {
                if (a1[i] != a2[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only public instance fields with the same name and exactly the same type are copied, by
        /// assignment, so reference-type fields end up shared. Any field whose copy throws is
        /// skipped, and a null src or dst throws before the loop.
        /// </summary>
        public static void CopyFieldsByName(object src, object dst)
        {
            Type srcType = src.GetType();
            Type dstType = dst.GetType();

            FieldInfo[] srcFields = srcType.GetFields();
            FieldInfo destFi;

            foreach (FieldInfo sourceFi in srcFields)
            {
                try
                {
                    if (!sourceFi.IsPublic || sourceFi.IsStatic)
                    {
                        continue;
                    }

                    destFi = dstType.GetField(sourceFi.Name);
                    if (destFi == null)
                    {
                        continue;
                    }

                    if (destFi.IsStatic || destFi.FieldType != sourceFi.FieldType)
                    {
                        continue;
                    }

                    destFi.SetValue(dst, sourceFi.GetValue(src));
                }
                catch
                {
                    // We can't copy it
                }
            }
        }
    }
}
