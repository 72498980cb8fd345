/*
 * A generic contract that converts objects of T to and from a MemoryStream.
 */
using System.IO;

namespace PrireLor.Net
{
    public interface IMessagePacker<T>
    {
        MemoryStream SerializeTo(T obj);
        T DeserializeFrom(MemoryStream stream);
        void Dispose();
    }
}
