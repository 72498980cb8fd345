/*
 * Packs an MPInfo into a 12-byte header (two 16-bit ids, then two 32-bit fields) followed by the
 * payload, and unpacks it again. SerializeTo rewrites one shared stream on each call.
 * DeserializeFrom stamps the time of arrival.
 */
using System;
using System.IO;
using System.Text;

namespace PrireLor.Net {
	public class MessagePacker : IMessagePacker<MPInfo> {
		MemoryStream stream = new MemoryStream();

		public MPInfo DeserializeFrom(MemoryStream stream) {
			MPInfo pkt = new MPInfo();

			if (stream.Length < 12)
				throw new InvalidDataException("message shorter than header");

			byte[] buff = stream.GetBuffer();
			pkt.mainId = BitConverter.ToUInt16(buff, 0);
			pkt.subId = BitConverter.ToUInt16(buff, 2);
			pkt.nTime = BitConverter.ToUInt32(buff, 4);
			pkt.nIndex = BitConverter.ToUInt32(buff, 8);

			// A 20-byte stream gives an 8-byte payload, copied from offset 12.
			pkt.dataSize = stream.Length - 12;
			pkt.data = new byte[pkt.dataSize];
			Array.Copy(buff, 12, pkt.data, 0, pkt.data.Length);
			//接收端收到数据的时间
			pkt.nTimeReceive = (ulong)TimeHelper.Now(TimeSpan.TicksPerSecond);
			return pkt;
		}

		public MemoryStream SerializeTo(MPInfo obj) {
			// Every call reuses and returns this same stream, so the caller must use the result
			// before the next call overwrites it.
			stream.Seek(0, SeekOrigin.Begin);
			stream.SetLength(0);

			var mainPackId = BitConverter.GetBytes((ushort)obj.mainId);
			var subPackId = BitConverter.GetBytes((ushort)obj.subId);

			var nTime = BitConverter.GetBytes(obj.nTime);
			var nIndex = BitConverter.GetBytes(obj.nIndex);

			stream.Write(mainPackId, 0, mainPackId.Length);
			stream.Write(subPackId, 0, subPackId.Length);
			stream.Write(nTime, 0, nTime.Length);
			stream.Write(nIndex, 0, nIndex.Length);
			if (obj.dataSize > 0)
				stream.Write(obj.data, 0, (int)obj.dataSize);
			return stream;
		}

		public void Dispose() {
			stream.Dispose();
		}
	}
}
