/*
 * One connection as the sessions see it: an id unique within its service, Start to open it, Send
 * of one packed message (MessagePacker's header and payload), Close. Whole messages arrive through
 * ReadCallback and failures through ErrorCallback (MessageError codes, or a SocketError's number),
 * both raised on the main thread; after Close neither is raised.
 */
using System;
using System.IO;
using System.Net;

namespace PrireLor.Net
{
    public abstract class AChannel
    {
        public long Id { get; private set; }
        public ChannelType ChannelType { get; private set; }
        public IPEndPoint RemoteAddress { get; private set; }

        public event Action<AChannel, int> ErrorCallback;
        public event Action<MemoryStream> ReadCallback;

        protected AChannel(long id, ChannelType channelType, IPEndPoint remoteAddress)
        {
            Id = id;
            ChannelType = channelType;
            RemoteAddress = remoteAddress;
        }

        public abstract void Start();

        /// <summary>
        /// The stream's bytes are copied before Send returns, so the caller may reuse it.
        /// </summary>
        public abstract void Send(MemoryStream stream);

        public abstract void Close();

        protected void OnRead(MemoryStream stream)
        {
            if (ReadCallback != null)
            {
                ReadCallback(stream);
            }
        }

        protected void OnError(int e)
        {
            if (ErrorCallback != null)
            {
                ErrorCallback(this, e);
            }
        }
    }
}
