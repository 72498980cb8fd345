/*
 * Wraps a protobuf message as a Packet, filling Value from bytes in FromData and writing it out in
 * ToData.
 */
using Google.Protobuf;

namespace PrireLor.Net {
    public class PBPacket<T> : Packet where T : IMessage, new() {
        public T Value { get; private set; }

        public PBPacket() {
            Value = new T();
        }

        public override long FromData(byte[] arrcData, long nSize) {
            // Merging adds to the existing Value, so repeated calls combine fields.
            Value.MergeFrom(arrcData, 0, (int)nSize);
            return nSize;
        }
        public override long ToData(byte[] arrcData, out long nSize) {
            byte[] rt = Value.ToByteArray();
            nSize = rt.Length;
            rt.CopyTo(arrcData, 0);
            return nSize;
        }
        protected override void OnDeserialize(long length) {
        }
    }
}
