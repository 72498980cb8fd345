// Servers stand-in (not the real login server): the login service and its TCP server (127.0.0.1:9000,
// the port GameInfo names). The visitor logon (100/9, protobuf PBF_MB_LogonVistor) is answered with
// CMD_MB_LogonSuccess (100/100) built from the request: each machine id gets its own user id, kept
// while the program runs; an empty machine id gets CMD_MB_LogonFailure (100/101). The heartbeat 400/1
// is answered 400/1. Replies are numbered from 0 on each connection, as the client expects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Google.Protobuf;

namespace Servers
{
    public class LoginService
    {
        readonly Dictionary<string, uint> users = new Dictionary<string, uint>();
        readonly TextWriter log;

        public LoginService(TextWriter log)
        {
            this.log = log;
        }

        /// <summary>The reply to a client's message, or null for one the service doesn't know.</summary>
        public Message Answer(Message m)
        {
            if (m.Main == 400 && m.Sub == 1) return new Message { Main = 400, Sub = 1, Data = new byte[0] };
            if (m.Main == 100 && m.Sub == 9) return VisitorLogon(m.Data);
            log.WriteLine("[login] no handler for {0}/{1}", m.Main, m.Sub);
            return null;
        }

        Message VisitorLogon(byte[] data)
        {
            string account = "", machine = "";
            var input = new CodedInputStream(data);
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (WireFormat.GetTagFieldNumber(tag))
                {
                    case 5: account = input.ReadString(); break;
                    case 6: machine = input.ReadString(); break;
                    default: input.SkipLastField(); break;
                }
            }

            var reply = new BinaryWriter(new MemoryStream());
            if (machine.Length == 0)
            {
                log.WriteLine("[login] visitor logon refused: no machine id");
                reply.Write(1);
                Wide(reply, "No machine id", 128);
                return Done(reply, 101);
            }

            uint user;
            lock (users)
            {
                if (!users.TryGetValue(machine, out user)) users[machine] = user = (uint)(1001 + users.Count);
            }
            log.WriteLine("[login] visitor logon {0}: user {1}", machine, user);
            reply.Write(user);              // nIDUser
            reply.Write(user);              // nIDGame
            reply.Write((byte)0);           // nGender
            reply.Write((ushort)0);         // nIDGuild
            Wide(reply, account, 32);       // arrcAccounts
            Wide(reply, "Guest" + user, 32); // arrcNickName
            Wide(reply, "", 32);            // arrcUnderWrite
            reply.Write(new byte[256]);     // arrcHeadImage
            reply.Write((ushort)0);         // nSizeDataCustom, no custom data
            reply.Write(0L);                // nScore
            reply.Write(0L);                // nRoomCard
            reply.Write(0L);                // lUserEPScore
            return Done(reply, 100);
        }

        static Message Done(BinaryWriter reply, ushort sub)
        {
            return new Message { Main = 100, Sub = sub, Data = ((MemoryStream)reply.BaseStream).ToArray() };
        }

        // A fixed char[count]: UTF-16 units, zero-padded.
        static void Wide(BinaryWriter w, string text, int count)
        {
            var chars = new char[count];
            text.CopyTo(0, chars, 0, Math.Min(text.Length, count));
            w.Write(Encoding.Unicode.GetBytes(chars));
        }
    }

    public sealed class LoginServer
    {
        public const int Port = 9000;
        readonly Listener listener;

        public LoginServer(LoginService service)
        {
            listener = new Listener(Port, c =>
            {
                int next = 0; // messages are handled one at a time per connection
                c.Received = (conn, m) =>
                {
                    var reply = service.Answer(m);
                    if (reply != null) conn.Send(reply.Main, reply.Sub, (uint)next++, reply.Data);
                };
            });
        }

        public void Stop()
        {
            listener.Stop();
        }
    }
}
