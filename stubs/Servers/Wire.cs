// Servers stand-in (not the real servers): the game's TCP wire. A frame is a uint32 little-endian
// length, then the message: mainId u16, subId u16, nTime u32, nIndex u32 (little-endian), payload.
// A Listener accepts connections on 127.0.0.1; each Connection reads frames on its own task and
// hands every message to its handler, in arrival order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Servers
{
    public class Message
    {
        public ushort Main, Sub;
        public uint Index;
        public byte[] Data;
    }

    public sealed class Connection
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly object sendLock = new object();
        public Action<Connection, Message> Received;
        public Action<Connection> Closed;
        /// <summary>What the server keeps for this connection (the gateway's client session).</summary>
        public object Tag;

        public Connection(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
        }

        public void Start()
        {
            Task.Run(ReadLoop);
        }

        async Task ReadLoop()
        {
            var size = new byte[4];
            try
            {
                while (await Fill(size))
                {
                    var body = new byte[BitConverter.ToUInt32(size, 0)];
                    if (body.Length < 12 || !await Fill(body)) break;
                    var data = new byte[body.Length - 12];
                    Array.Copy(body, 12, data, 0, data.Length);
                    Received(this, new Message
                    {
                        Main = BitConverter.ToUInt16(body, 0),
                        Sub = BitConverter.ToUInt16(body, 2),
                        Index = BitConverter.ToUInt32(body, 8),
                        Data = data
                    });
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            Close();
            Closed?.Invoke(this);
        }

        async Task<bool> Fill(byte[] buffer)
        {
            for (int got = 0; got < buffer.Length;)
            {
                int n = await stream.ReadAsync(buffer, got, buffer.Length - got);
                if (n == 0) return false;
                got += n;
            }
            return true;
        }

        public void Send(ushort main, ushort sub, uint index, byte[] data)
        {
            var frame = new MemoryStream();
            var w = new BinaryWriter(frame);
            w.Write((uint)(12 + data.Length));
            w.Write(main);
            w.Write(sub);
            w.Write((uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            w.Write(index);
            w.Write(data);
            try
            {
                lock (sendLock) stream.Write(frame.GetBuffer(), 0, (int)frame.Length);
            }
            catch (IOException) { Close(); }
            catch (ObjectDisposedException) { }
        }

        public void Close()
        {
            client.Close();
        }
    }

    public sealed class Listener
    {
        readonly TcpListener listener;
        readonly Action<Connection> accepted;
        readonly List<Connection> connections = new List<Connection>();

        public Listener(int port, Action<Connection> accepted)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.accepted = accepted;
            listener.Start();
            Task.Run(AcceptLoop);
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                client.NoDelay = true;
                var c = new Connection(client);
                lock (connections) connections.Add(c);
                c.Closed += x => { lock (connections) connections.Remove(x); };
                accepted(c);
                c.Start();
            }
        }

        /// <summary>Stops listening and drops every open connection.</summary>
        public void Stop()
        {
            listener.Stop();
            lock (connections)
            {
                foreach (var c in connections.ToArray()) c.Close();
            }
        }
    }
}
