// Servers stand-in (not the real gateways): gateways for MutilSession on 127.0.0.1:9001..9003 (ids
// 1..3), in front of the login service. On accept a gateway sends 300/401 ResultBind3 (error 0, a
// gateway socket id and a client socket id); the client answers 300/302 Register2 with the key of its
// first bind, which joins the connection to that client's session on whichever gateway. The gateway
// heartbeat 300/304 is answered 300/410. Game data is handled once per client index (a message may
// come over several gateways); each reply is numbered from 0 per client session and sent over all of
// the session's registered connections.
using System.Collections.Generic;
using System.IO;

namespace Servers
{
    public sealed class Gateways
    {
        public const int FirstPort = 9001;
        public const int Count = 3;

        class ClientSession
        {
            public readonly List<Connection> Links = new List<Connection>();
            public readonly HashSet<uint> Handled = new HashSet<uint>();
            public uint NextReply;
        }

        readonly LoginService service;
        readonly List<Listener> listeners = new List<Listener>();
        readonly Dictionary<(uint, uint), ClientSession> sessions = new Dictionary<(uint, uint), ClientSession>();
        uint nextSocket;

        public Gateways(LoginService service)
        {
            this.service = service;
            for (int i = 0; i < Count; i++) listeners.Add(new Listener(FirstPort + i, Accepted));
        }

        void Accepted(Connection c)
        {
            c.Received = Received;
            c.Closed += Closed;
            var bind = new BinaryWriter(new MemoryStream());
            bind.Write((byte)0);
            lock (sessions)
            {
                bind.Write(++nextSocket);
                bind.Write(++nextSocket);
            }
            c.Send(300, 401, 0, ((MemoryStream)bind.BaseStream).ToArray());
        }

        void Received(Connection c, Message m)
        {
            if (m.Main == 300 && m.Sub == 302)
            {
                var key = new BinaryReader(new MemoryStream(m.Data));
                var id = (key.ReadUInt32(), key.ReadUInt32());
                lock (sessions)
                {
                    ClientSession s;
                    if (!sessions.TryGetValue(id, out s)) sessions[id] = s = new ClientSession();
                    s.Links.Add(c);
                    c.Tag = s;
                }
            }
            else if (m.Main == 300 && m.Sub == 304)
            {
                c.Send(300, 410, 0, new byte[0]);
            }
            else if (m.Main != 300 && m.Main != 0 && c.Tag is ClientSession s)
            {
                lock (sessions)
                {
                    if (!s.Handled.Add(m.Index)) return;
                    var reply = service.Answer(m);
                    if (reply == null) return;
                    foreach (var link in s.Links) link.Send(reply.Main, reply.Sub, s.NextReply, reply.Data);
                    s.NextReply++;
                }
            }
        }

        void Closed(Connection c)
        {
            lock (sessions)
            {
                (c.Tag as ClientSession)?.Links.Remove(c);
            }
        }

        public void Stop()
        {
            foreach (var l in listeners) l.Stop();
        }
    }
}
