/*
 * One message as it travels: main and sub id, the sender's time (seconds since 1970) and the
 * sequence index that MessagePacker writes as the 12-byte header, then the payload (data, of which
 * dataSize bytes count). nTimeReceive is stamped by the receiving side.
 */
namespace PrireLor.Net
{
    public class MPInfo
    {
        public int mainId;
        public int subId;
        public uint nTime;
        public uint nIndex;
        public byte[] data;
        public long dataSize;
        public ulong nTimeReceive;

        public MPInfo()
        {
        }

        public MPInfo(byte[] data, long dataSize, int mainId, int subId, uint nTime = 0, uint nIndex = 0)
        {
            this.data = data;
            this.dataSize = dataSize;
            this.mainId = mainId;
            this.subId = subId;
            this.nTime = nTime;
            this.nIndex = nIndex;
        }
    }
}
