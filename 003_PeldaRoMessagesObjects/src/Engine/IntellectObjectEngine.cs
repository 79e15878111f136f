/*
 * Turns IntellectObjects into length-prefixed byte frames and back, and also writes or reads a
 * bare sequence of typed values. GetPassObjects gathers the [IntellectProperty] properties sorted
 * by id; writing and reading both walk that list, so the id order is what keeps the bytes and the
 * properties in step. Write and Read handle one value each and recurse through arrays and nested
 * objects, with ReadObject re-entered for every nested frame. Malformed input makes the public
 * read methods return null instead of throwing, except for errors outside the caught IO, data and
 * argument exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PeldaRo.Messages.Attributes;
using PeldaRo.Messages.Contracts;
using PeldaRo.Messages.Objects;

namespace PeldaRo.Messages.Engine
{
    /// <summary>
    /// Writes and reads IntellectObjects. A frame is its total length (int, counting itself), the
    /// number of [IntellectProperty] properties (byte), then their values in id order. Values: int
    /// 4 bytes LE, byte 1, Guid 16; string (UTF-8) and arrays: count, then bytes or elements, -1 for
    /// null; an IntellectObject: its own frame, 0 for null.
    /// </summary>
    public static class IntellectObjectEngine
    {
        /// <summary>
        /// Writes an object as one frame.
        /// </summary>
        /// <param name="obj">The object to write.</param>
        /// <returns>The frame.</returns>
        public static byte[] GetBytes(IntellectObject obj)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                var passObjects = GetPassObjects(obj.GetType(), obj);
                // Writes a placeholder for the total length, since the size is known only after
                // every value is written.
                writer.Write(0);
                writer.Write((byte)passObjects.Count);
                foreach (var passObject in passObjects)
                    Write(writer, passObject.PropertyInfo.PropertyType, passObject.Value);
                // Flushes so that all written bytes are in the stream before ToArray copies them.
                writer.Flush();
                var data = stream.ToArray();
                // Patches the placeholder with the real size. For example, one int property gives
                // 4 + 1 + 4 = 9 bytes, and 9 goes into bytes 0 to 3.
                BitConverter.GetBytes(data.Length).CopyTo(data, 0);
                return data;
            }
        }

        /// <summary>
        /// Builds an object from one frame.
        /// </summary>
        /// <param name="type">The type of the object.</param>
        /// <param name="data">The frame.</param>
        /// <returns>The object, or null when the bytes do not make one.</returns>
        public static T GetObject<T>(Type type, byte[] data) where T : IntellectObject
        {
            try
            {
                using (var reader = new BinaryReader(new MemoryStream(data)))
                {
                    var length = reader.ReadInt32();
                    // A frame whose stated length differs from the array length is rejected, so
                    // trailing or missing bytes give null.
                    return length == data.Length ? (T)ReadObject(reader, type, length) : null;
                }
            }
            catch (Exception exception) when (exception is IOException || exception is InvalidDataException || exception is ArgumentException)
            {
                // Covers short reads, counts that do not match and negative lengths from ReadBytes
                // or Array.CreateInstance.
                return null;
            }
        }

        /// <summary>
        /// Writes values one after another, each as the type at its index.
        /// </summary>
        /// <param name="types">The value types.</param>
        /// <param name="values">The values.</param>
        /// <returns>The written values.</returns>
        public static byte[] GetBytes(Type[] types, object[] values)
        {
            // No length or count header is written, so the reader must pass the same types array
            // in the same order.
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                for (var i = 0; i < types.Length; i++)
                    Write(writer, types[i], values[i]);
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads values written by GetBytes(Type[], object[]).
        /// </summary>
        /// <param name="types">The value types.</param>
        /// <param name="data">The written values.</param>
        /// <returns>The values, or null when the bytes do not make them.</returns>
        public static object[] GetValues(Type[] types, byte[] data)
        {
            try
            {
                using (var reader = new BinaryReader(new MemoryStream(data)))
                {
                    var values = new object[types.Length];
                    for (var i = 0; i < types.Length; i++)
                        values[i] = Read(reader, types[i]);
                    // Returns null unless every byte was consumed, so extra trailing data is
                    // refused.
                    return reader.BaseStream.Position == data.Length ? values : null;
                }
            }
            catch (Exception exception) when (exception is IOException || exception is InvalidDataException || exception is ArgumentException)
            {
                return null;
            }
        }

        private static List<PublicPassObject> GetPassObjects(Type type, object instance)
        {
            var passObjects = new List<PublicPassObject>();
            // Passing a null instance (as ReadObject does) yields only the property list, with
            // every Value null.
            foreach (var property in type.GetProperties())
            {
                var attributes = property.GetCustomAttributes(typeof(IntellectPropertyAttribute), true);
                if (attributes.Length > 0)
                    passObjects.Add(new PublicPassObject
                    {
                        PropertyInfo = property,
                        Attribute = (IntellectPropertyAttribute)attributes[0],
                        Value = instance == null ? null : property.GetValue(instance, null)
                    });
            }
            // Sorting by id makes the wire order independent of the order reflection lists the
            // properties.
            passObjects.Sort((x, y) => x.Attribute.Id.CompareTo(y.Attribute.Id));
            return passObjects;
        }

        private static void Write(BinaryWriter writer, Type type, object value)
        {
            if (type == typeof(int))
                writer.Write((int)value);
            else if (type == typeof(byte))
                writer.Write((byte)value);
            else if (type == typeof(Guid))
                writer.Write(((Guid)value).ToByteArray());
            else if (type == typeof(string))
            {
                // A null string is written as -1 with no bytes, and an empty string as 0.
                var bytes = value == null ? null : Encoding.UTF8.GetBytes((string)value);
                writer.Write(bytes == null ? -1 : bytes.Length);
                if (bytes != null)
                    writer.Write(bytes);
            }
            else if (type.IsArray)
            {
                var array = (Array)value;
                // Each element is written with the array's element type, so arrays of arrays or of
                // objects recurse.
                writer.Write(array == null ? -1 : array.Length);
                if (array != null)
                    foreach (var element in array)
                        Write(writer, type.GetElementType(), element);
            }
            else if (typeof(IntellectObject).IsAssignableFrom(type))
                writer.Write(value == null ? new byte[4] : GetBytes((IntellectObject)value));
            else
                throw new NotSupportedException(type.FullName);
        }

        private static object Read(BinaryReader reader, Type type)
        {
            if (type == typeof(int))
                return reader.ReadInt32();
            if (type == typeof(byte))
                return reader.ReadByte();
            if (type == typeof(Guid))
                return new Guid(ReadBytes(reader, 16));
            // Strings, arrays and objects all start with an int, either a count or a frame length.
            var length = reader.ReadInt32();
            // A nested object's int is its whole frame length, and 0 means null, matching the four
            // zero bytes Write emits.
            if (typeof(IntellectObject).IsAssignableFrom(type))
                return length == 0 ? null : ReadObject(reader, type, length);
            if (length == -1)
                return null;
            if (type == typeof(string))
                return Encoding.UTF8.GetString(ReadBytes(reader, length));
            // Every element takes at least one byte, so a count larger than the bytes left cannot
            // be valid. It is rejected before the array is allocated.
            if (!type.IsArray || length > reader.BaseStream.Length - reader.BaseStream.Position)
                throw new InvalidDataException(type.FullName);
            var array = Array.CreateInstance(type.GetElementType(), length);
            for (var i = 0; i < length; i++)
                array.SetValue(Read(reader, type.GetElementType()), i);
            return array;
        }

        private static object ReadObject(BinaryReader reader, Type type, int length)
        {
            // The length int has already been read, so Position - 4 is the frame start. For a
            // frame at offset 10 with length 9, Position is 14 and end is 19.
            var end = reader.BaseStream.Position - 4 + length;
            var passObjects = GetPassObjects(type, null);
            // The count byte must equal the number of marked properties on the target type, which
            // catches a frame written for a different type.
            if (end > reader.BaseStream.Length || reader.ReadByte() != passObjects.Count)
                throw new InvalidDataException(type.FullName);
            // Needs a parameterless constructor on the type.
            var instance = Activator.CreateInstance(type);
            foreach (var passObject in passObjects)
            {
                passObject.Value = Read(reader, passObject.PropertyInfo.PropertyType);
                passObject.PropertyInfo.SetValue(instance, passObject.Value, null);
            }
            // Ensures the property values used exactly the stated frame length, neither more nor
            // less.
            if (reader.BaseStream.Position != end)
                throw new InvalidDataException(type.FullName);
            return instance;
        }

        private static byte[] ReadBytes(BinaryReader reader, int count)
        {
            // BinaryReader.ReadBytes returns fewer bytes at the end of the stream instead of
            // throwing. This check turns a short read into an EndOfStreamException, which the
            // public methods catch.
            var bytes = reader.ReadBytes(count);
            if (bytes.Length != count)
                throw new EndOfStreamException();
            return bytes;
        }
    }
}
