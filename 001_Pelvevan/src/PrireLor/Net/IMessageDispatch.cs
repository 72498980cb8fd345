/*
 * A contract that keys byte-array callbacks by main ID, sub ID and socket type, and also
 * dispatches MPInfo and clears registrations.
 */
using System;

namespace PrireLor.Net
{
    public interface IMessageDispatch
    {
        void RegisterRequest(int mainId, int subId, enSocketType socketType, Action<byte[]> callBack);
        void UnRegisterRequest(int mainId, int subId, enSocketType socketType, Action<byte[]> callBack);
        void MessageDispatch(MPInfo info, enSocketType type);
        void Clear();
    }
}
