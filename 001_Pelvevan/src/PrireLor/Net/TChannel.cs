/*
 * A TCP connection. On the wire each message is a frame: a 4-byte little-endian length (the count
 * of bytes that follow it), then the message as MessagePacker packs it (12-byte header, payload).
 * Connecting, sending and receiving run on the socket's own threads; whole received messages and
 * errors are posted to OneThreadSynchronizationContext, so the callbacks run on the main thread.
 * Sends made before the connection is up wait and go out once it is. A remote close reports
 * MessageError.RemoteShut, a frame length out of range MessageError.DataParser, a socket failure
 * (refused, reset, unreachable) its SocketError number; the channel is closed by then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace PrireLor.Net
{
    public class TChannel : AChannel
    {
        private const int PacketSizeLength = 4;
        private const int HeaderLength = 12;
        /// <summary>
        /// The longest frame body accepted: the header and the largest payload a Packet makes.
        /// </summary>
        private const int MaxPacketLength = HeaderLength + Packet.MaxDataSize;

        private readonly Socket socket;
        private readonly object sendLock = new object();
        private readonly Queue<byte[]> sendQueue = new Queue<byte[]>();
        private bool connected = false;
        private bool sending = false;
        private volatile bool closed = false;
        private bool started = false;

        private ParserState parserState = ParserState.PacketSize;
        private readonly byte[] sizeBytes = new byte[PacketSizeLength];
        private byte[] body;
        private int received = 0;

        public TChannel(long id, IPEndPoint ipEndPoint) : base(id, ChannelType.Connect, ipEndPoint)
        {
            socket = new Socket(ipEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            socket.NoDelay = true;
        }

        public override void Start()
        {
            if (started || closed)
            {
                return;
            }
            started = true;
            Task.Run(RunAsync);
        }

        public override void Send(MemoryStream stream)
        {
            if (closed)
            {
                return;
            }

            byte[] message = stream.ToArray();
            byte[] frame = new byte[PacketSizeLength + message.Length];
            BitConverter.GetBytes((uint)message.Length).CopyTo(frame, 0);
            message.CopyTo(frame, PacketSizeLength);

            bool start = false;
            lock (sendLock)
            {
                sendQueue.Enqueue(frame);
                if (connected && !sending)
                {
                    sending = true;
                    start = true;
                }
            }
            if (start)
            {
                Task.Run(SendLoopAsync);
            }
        }

        public override void Close()
        {
            if (closed)
            {
                return;
            }
            closed = true;
            socket.Close();
        }

        private async Task RunAsync()
        {
            try
            {
                await socket.ConnectAsync(RemoteAddress).ConfigureAwait(false);
            }
            catch (SocketException e)
            {
                Fail((int)e.SocketErrorCode);
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }

            bool start = false;
            lock (sendLock)
            {
                connected = true;
                if (sendQueue.Count > 0 && !sending)
                {
                    sending = true;
                    start = true;
                }
            }
            if (start)
            {
                _ = SendLoopAsync();
            }

            byte[] buffer = new byte[8192];
            while (true)
            {
                int n;
                try
                {
                    n = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), SocketFlags.None).ConfigureAwait(false);
                }
                catch (SocketException e)
                {
                    Fail((int)e.SocketErrorCode);
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                if (n == 0)
                {
                    Fail((int)MessageError.RemoteShut);
                    return;
                }

                if (!Parse(buffer, n))
                {
                    Fail((int)MessageError.DataParser);
                    return;
                }
            }
        }

        private async Task SendLoopAsync()
        {
            while (true)
            {
                byte[] frame;
                lock (sendLock)
                {
                    if (sendQueue.Count == 0 || closed)
                    {
                        sending = false;
                        return;
                    }
                    frame = sendQueue.Dequeue();
                }

                try
                {
                    int sent = 0;
                    while (sent < frame.Length)
                    {
                        sent += await socket.SendAsync(new ArraySegment<byte>(frame, sent, frame.Length - sent), SocketFlags.None).ConfigureAwait(false);
                    }
                }
                catch (SocketException e)
                {
                    Fail((int)e.SocketErrorCode);
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Cuts the received bytes into frames; each whole message goes to the main thread. False
        /// when a frame's length is out of range.
        /// </summary>
        private bool Parse(byte[] buffer, int count)
        {
            int pos = 0;
            while (pos < count)
            {
                if (parserState == ParserState.PacketSize)
                {
                    int take = Math.Min(PacketSizeLength - received, count - pos);
                    Array.Copy(buffer, pos, sizeBytes, received, take);
                    received += take;
                    pos += take;
                    if (received == PacketSizeLength)
                    {
                        uint size = BitConverter.ToUInt32(sizeBytes, 0);
                        if (size < HeaderLength || size > MaxPacketLength)
                        {
                            return false;
                        }
                        body = new byte[size];
                        received = 0;
                        parserState = ParserState.PacketBody;
                    }
                }
                else
                {
                    int take = Math.Min(body.Length - received, count - pos);
                    Array.Copy(buffer, pos, body, received, take);
                    received += take;
                    pos += take;
                    if (received == body.Length)
                    {
                        byte[] message = body;
                        OneThreadSynchronizationContext.Instance.Post(() =>
                        {
                            if (!closed)
                            {
                                OnRead(new MemoryStream(message, 0, message.Length, true, true));
                            }
                        });
                        body = null;
                        received = 0;
                        parserState = ParserState.PacketSize;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Closes the channel and reports e on the main thread, unless it was closed first.
        /// </summary>
        private void Fail(int e)
        {
            if (closed)
            {
                return;
            }
            OneThreadSynchronizationContext.Instance.Post(() =>
            {
                if (closed)
                {
                    return;
                }
                Close();
                OnError(e);
            });
        }
    }
}
