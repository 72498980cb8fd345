/*
 * The IMessageDispatch that NetMgr hands to its sessions: handlers registered by socket type,
 * main id and sub id; MessageDispatch calls those of a received message with its payload.
 */
using System;
using System.Collections.Generic;

namespace PrireLor.Net
{
    /// <summary>
    /// Keeps one multicast delegate per key built from socket type, main id and sub id.
    /// RegisterRequest adds a callback to the delegate for its key, and UnRegisterRequest takes one
    /// out again, dropping the key once none is left. MessageDispatch looks up the key of a
    /// received message and calls every callback in that delegate with the message's data array.
    /// </summary>
    public class MessageDispatcher : IMessageDispatch
    {
        private readonly Dictionary<long, Action<byte[]>> handlers = new Dictionary<long, Action<byte[]>>();

        private static long Key(int mainId, int subId, enSocketType socketType)
        {
            // The socket type goes above bit 32, the main id in bits 16–31 and the sub id in bits
            // 0–15; only the low 16 bits of each id count. With socket type value 1, mainId 3 and
            // subId 5, the key is 4294967296 + 196608 + 5 = 4295163909.
            return ((long)socketType << 32) | ((long)(ushort)mainId << 16) | (ushort)subId;
        }

        public void RegisterRequest(int mainId, int subId, enSocketType socketType, Action<byte[]> callBack)
        {
            long key = Key(mainId, subId, socketType);
            Action<byte[]> current;
            handlers.TryGetValue(key, out current);
            // When the key is absent, current stays null and null + callBack is just callBack.
            // Registering the same callback twice makes it run twice per message.
            handlers[key] = current + callBack;
        }

        public void UnRegisterRequest(int mainId, int subId, enSocketType socketType, Action<byte[]> callBack)
        {
            long key = Key(mainId, subId, socketType);
            Action<byte[]> current;
            if (handlers.TryGetValue(key, out current))
            {
                current -= callBack;
                // A delegate with nothing left in it is null, so the key is removed and later
                // messages for it reach the no-handler branch.
                if (current == null)
                {
                    handlers.Remove(key);
                }
                else
                {
                    handlers[key] = current;
                }
            }
        }

        /// <summary>
        /// A message nobody registered for is logged and dropped.
        /// </summary>
        public void MessageDispatch(MPInfo info, enSocketType type)
        {
            Action<byte[]> callBack;
            if (handlers.TryGetValue(Key(info.mainId, info.subId, type), out callBack))
            {
                callBack(info.data);
            }
            else if (XDebug.Active())
            {
                XDebug.Log(string.Format("MessageDispatch no handler:{0},{1},{2}", type, info.mainId, info.subId));
            }
        }

        public void Clear()
        {
            handlers.Clear();
        }
    }
}
