/*
 * A message payload that writes itself into bytes (ToData) and reads itself back (FromData).
 * Deserialize makes a packet from received data; ByteArray gives the bytes to send. Subclasses:
 * VPacketBase (the fixed C-style structs) and PBPacket (protobuf messages).
 */
using System;

namespace PrireLor.Net
{
    public abstract class Packet
    {
        /// <summary>
        /// The largest payload ByteArray makes.
        /// </summary>
        public const int MaxDataSize = 0x10000;

        /// <summary>
        /// Reads nSize bytes of arrcData; returns how many it used.
        /// </summary>
        public abstract long FromData(byte[] arrcData, long nSize);

        /// <summary>
        /// Writes into arrcData from its start; nSize and the return value are the bytes written.
        /// </summary>
        public abstract long ToData(byte[] arrcData, out long nSize);

        /// <summary>
        /// Called after FromData with the bytes it used.
        /// </summary>
        protected virtual void OnDeserialize(long length)
        {
        }

        /// <summary>
        /// A length below zero means the whole array.
        /// </summary>
        public static T Deserialize<T>(byte[] data, long length = -1) where T : Packet, new()
        {
            if (data == null)
            {
                data = new byte[0];
            }
            if (length < 0)
            {
                length = data.Length;
            }

            T packet = new T();
            long used = packet.FromData(data, length);
            packet.OnDeserialize(used);
            return packet;
        }

        /// <summary>
        /// The payload's bytes; length is their count (the array's length too).
        /// </summary>
        public byte[] ByteArray(out long length)
        {
            byte[] buffer = new byte[MaxDataSize];
            ToData(buffer, out length);
            byte[] bytes = new byte[length];
            Array.Copy(buffer, bytes, length);
            return bytes;
        }
    }
}
