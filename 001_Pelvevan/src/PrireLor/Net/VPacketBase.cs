/*
 * The fixed-layout C-style structs of the login and gateway protocols, packed byte after byte with
 * no padding (pack 1), little-endian: byte 1, ushort/short 2, int/uint 4, long/ulong 8 bytes, an
 * enum as its underlying type, a char[] as UTF-16 code units (2 bytes each, the whole fixed
 * length), a byte[] string as its bytes (the whole fixed length), a variable byte array as the
 * count of bytes given. A class that does not write its own ToData/FromData is packed field after
 * field in declaration order, a nested VPacketBase inline. Reading past the data throws
 * InvalidDataException.
 */
using System;
using System.IO;
using System.Reflection;

namespace PrireLor.Net
{
    /// <summary>
    /// Packs a packet's fields into bytes and back through one shared cursor. Reset points buffer
    /// at the array, sets the read limit and zeroes Offset. After that, every writer stores at
    /// Offset, and every reader gets its start from Skip, so each step moves Offset past the bytes
    /// it handled. ToData and FromData call Reset and then walk the public instance fields by
    /// reflection, so a nested packet is written and read on the outer packet's cursor. A subclass
    /// that overrides them must call Reset first, then call the protected helpers in the same order
    /// for writing and for reading.
    /// </summary>
    public abstract class VPacketBase : Packet
    {
        private byte[] buffer;
        private long size;

        /// <summary>
        /// Bytes written or read since Reset.
        /// </summary>
        protected long Offset { get; private set; }

        /// <summary>
        /// Starts writing into (or reading from) data at its start; nSize bounds a read.
        /// </summary>
        protected void Reset(byte[] data, long nSize)
        {
            buffer = data;
            size = nSize;
            Offset = 0;
        }

        public override long ToData(byte[] arrcData, out long nSize)
        {
            // The limit of 0 does not matter here because only Skip reads size, and Skip is called
            // only by readers.
            Reset(arrcData, 0);
            WriteFields(this);
            // Offset is now the count of bytes written; Packet.ByteArray copies exactly that many
            // bytes out of its 0x10000-byte buffer.
            return nSize = Offset;
        }

        public override long FromData(byte[] arrcData, long nSize)
        {
            Reset(arrcData, nSize);
            ReadFields(this);
            return Offset;
        }

        private static FieldInfo[] Fields(object packet)
        {
            FieldInfo[] fields = packet.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            // GetFields promises no order, so the fields are sorted by MetadataToken, which
            // follows their definition order. Without this sort, writer and reader could disagree
            // about the layout.
            Array.Sort(fields, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
            return fields;
        }

        private void WriteFields(object packet)
        {
            foreach (FieldInfo field in Fields(packet))
            {
                object value = field.GetValue(packet);
                Type type = field.FieldType;
                // A nested packet adds no length or marker of its own; its fields simply continue
                // in this packet's stream at the current Offset.
                if (typeof(VPacketBase).IsAssignableFrom(type))
                {
                    WriteFields(value);
                    continue;
                }
                if (type.IsEnum)
                {
                    // An enum is written as its underlying type, so an enum backed by byte takes 1
                    // byte and one backed by int takes 4.
                    type = Enum.GetUnderlyingType(type);
                    value = Convert.ChangeType(value, type);
                }
                // Only these seven type codes are packed automatically. Any other field type, such
                // as a char[] or byte[] string, a bool or an sbyte, throws here, so its class has
                // to write its own ToData/FromData.
                switch (Type.GetTypeCode(type))
                {
                    case TypeCode.Byte: DataPacket((byte)value); break;
                    case TypeCode.Int16: DataPacket((short)value); break;
                    case TypeCode.UInt16: DataPacket((ushort)value); break;
                    case TypeCode.Int32: DataPacket((int)value); break;
                    case TypeCode.UInt32: DataPacket((uint)value); break;
                    case TypeCode.Int64: DataPacket((long)value); break;
                    case TypeCode.UInt64: DataPacket((ulong)value); break;
                    default: throw new NotSupportedException(packet.GetType().Name + "." + field.Name + ": " + field.FieldType);
                }
            }
        }

        private void ReadFields(object packet)
        {
            foreach (FieldInfo field in Fields(packet))
            {
                Type type = field.FieldType;
                if (typeof(VPacketBase).IsAssignableFrom(type))
                {
                    object inner = field.GetValue(packet);
                    if (inner == null)
                    {
                        // A constructor here may take only optional arguments (ClientConnectKey).
                        ConstructorInfo ctor = Array.Find(type.GetConstructors(), c => Array.TrueForAll(c.GetParameters(), p => p.IsOptional));
                        // Array.TrueForAll holds for an empty parameter list, so a parameterless
                        // constructor is also accepted; every optional parameter receives its
                        // declared default value.
                        inner = ctor.Invoke(Array.ConvertAll(ctor.GetParameters(), p => p.DefaultValue));
                        field.SetValue(packet, inner);
                    }
                    ReadFields(inner);
                    continue;
                }
                // The width is chosen from the underlying type, and the value is turned back into
                // the field's enum type before it is set.
                Type stored = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
                object value;
                switch (Type.GetTypeCode(stored))
                {
                    // Every read gets its start from Skip, which checks it against size before the
                    // buffer is touched.
                    case TypeCode.Byte: value = buffer[Skip(1)]; break;
                    case TypeCode.Int16: value = BitConverter.ToInt16(buffer, Skip(2)); break;
                    case TypeCode.UInt16: value = BitConverter.ToUInt16(buffer, Skip(2)); break;
                    case TypeCode.Int32: value = BitConverter.ToInt32(buffer, Skip(4)); break;
                    case TypeCode.UInt32: value = BitConverter.ToUInt32(buffer, Skip(4)); break;
                    case TypeCode.Int64: value = BitConverter.ToInt64(buffer, Skip(8)); break;
                    case TypeCode.UInt64: value = BitConverter.ToUInt64(buffer, Skip(8)); break;
                    default: throw new NotSupportedException(packet.GetType().Name + "." + field.Name + ": " + field.FieldType);
                }
                field.SetValue(packet, type.IsEnum ? Enum.ToObject(type, value) : value);
            }
        }

        #region Writing
        private void Put(byte[] bytes)
        {
            Array.Copy(bytes, 0, buffer, Offset, bytes.Length);
            // Offset grows by the length of the array, so a 4-byte int moves it from 6 to 10.
            Offset += bytes.Length;
        }

        protected void DataPacket(byte value)
        {
            buffer[Offset] = value;
            Offset += 1;
        }

        protected void DataPacket(short value) { Put(BitConverter.GetBytes(value)); }
        protected void DataPacket(ushort value) { Put(BitConverter.GetBytes(value)); }
        protected void DataPacket(int value) { Put(BitConverter.GetBytes(value)); }
        protected void DataPacket(uint value) { Put(BitConverter.GetBytes(value)); }
        protected void DataPacket(long value) { Put(BitConverter.GetBytes(value)); }
        protected void DataPacket(ulong value) { Put(BitConverter.GetBytes(value)); }

        /// <summary>
        /// A wide-char string of fixed length.
        /// </summary>
        protected void StringPacket(char[] value)
        {
            // Each char becomes one 2-byte UTF-16 code unit, and the whole array is always
            // written: a char[8] holding "abc" still writes 16 bytes.
            for (int i = 0; i < value.Length; i++)
            {
                DataPacket((ushort)value[i]);
            }
        }

        /// <summary>
        /// A byte (ANSI) string of fixed length.
        /// </summary>
        protected void AStringPacket(byte[] value)
        {
            Put(value);
        }

        protected void ArrayPacket(byte[] value, long count)
        {
            // Only the first count bytes of value are copied, so value must hold at least count
            // bytes.
            Array.Copy(value, 0, buffer, Offset, count);
            Offset += count;
        }
        #endregion

        #region Reading
        /// <summary>
        /// Moves past count bytes and answers where they start.
        /// </summary>
        private int Skip(long count)
        {
            // With size 6 and Offset 4, an int read needs 4 + 4 = 8 bytes and throws, and Offset
            // stays at 4.
            if (Offset + count > size)
            {
                throw new InvalidDataException(string.Format("{0}: {1} bytes is shorter than its layout", GetType().Name, size));
            }
            long start = Offset;
            Offset += count;
            // The start is returned as an int because BitConverter and Array.Copy take int
            // indexes.
            return (int)start;
        }

        protected void DataPacketed(ref byte value) { value = buffer[Skip(1)]; }
        protected void DataPacketed(ref short value) { value = BitConverter.ToInt16(buffer, Skip(2)); }
        protected void DataPacketed(ref ushort value) { value = BitConverter.ToUInt16(buffer, Skip(2)); }
        protected void DataPacketed(ref int value) { value = BitConverter.ToInt32(buffer, Skip(4)); }
        protected void DataPacketed(ref uint value) { value = BitConverter.ToUInt32(buffer, Skip(4)); }
        protected void DataPacketed(ref long value) { value = BitConverter.ToInt64(buffer, Skip(8)); }
        protected void DataPacketed(ref ulong value) { value = BitConverter.ToUInt64(buffer, Skip(8)); }

        protected void StringPacketed(char[] value)
        {
            // A single Skip covers the whole string at 2 bytes per char, computed in long, so a
            // char[4] needs 8 bytes left.
            int start = Skip(value.Length * 2L);
            for (int i = 0; i < value.Length; i++)
            {
                value[i] = (char)BitConverter.ToUInt16(buffer, start + i * 2);
            }
        }

        protected void AStringPacketed(byte[] value)
        {
            // The caller's array sets the fixed length, and it is filled completely.
            Array.Copy(buffer, Skip(value.Length), value, 0, value.Length);
        }

        protected void ArrayPacketed(byte[] value, long count)
        {
            // count bytes are copied into the start of value; the rest of value is left as it was.
            Array.Copy(buffer, Skip(count), value, 0, count);
        }
        #endregion
    }
}
