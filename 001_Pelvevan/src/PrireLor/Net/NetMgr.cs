/*
 * A game's TCP networking: one session per socket type (made by the caller on m_service and
 * m_messageDispatch, then added), their addresses, handlers by main/sub id, and sends. OnUpdate
 * (pumped by the game's Update) runs the sessions' timers; received messages reach the handlers
 * on the main thread through OneThreadSynchronizationContext, which FenraTra pumps.
 */
using System;
using System.Collections.Generic;

namespace PrireLor.Net
{
    public class NetMgr
    {
        public AService m_service = new TService();
        public IMessageDispatch m_messageDispatch = new MessageDispatcher();

        private readonly Dictionary<enSocketType, Session> sessions = new Dictionary<enSocketType, Session>();

        /// <summary>
        /// A session already there for the type is closed and replaced. Errors that sessions
        /// report are logged.
        /// </summary>
        public void AddSession(enSocketType type, Session session)
        {
            Session old;
            if (sessions.TryGetValue(type, out old))
            {
                old.ErrorCallback -= OnSessionError;
                old.Close();
            }
            session.ErrorCallback += OnSessionError;
            sessions[type] = session;
        }

        public void SetSessionAddress(enSocketType type, object address)
        {
            Session session;
            if (sessions.TryGetValue(type, out session))
            {
                session.SetAddress(address);
            }
            else
            {
                XDebug.LogError("SetSessionAddress no session:" + type);
            }
        }

        public void RegisterRequest(int mainId, int subId, enSocketType socketType, Action<byte[]> callBack)
        {
            m_messageDispatch.RegisterRequest(mainId, subId, socketType, callBack);
        }

        public void UnRegisterRequest(int mainId, int subId, enSocketType socketType, Action<byte[]> callBack)
        {
            m_messageDispatch.UnRegisterRequest(mainId, subId, socketType, callBack);
        }

        /// <summary>
        /// Sends the packet's bytes as message mainId/subId, stamped with the current time; the
        /// session numbers it.
        /// </summary>
        public void SendPacket(Packet packet, int mainId, int subId, enSocketType type)
        {
            Session session;
            if (sessions.TryGetValue(type, out session) == false)
            {
                XDebug.LogError("SendPacket no session:" + type);
                return;
            }

            long length;
            byte[] bytes = packet.ByteArray(out length);
            session.Send(new MPInfo(bytes, length, mainId, subId, (uint)TimeHelper.Now(TimeSpan.TicksPerSecond)));
        }

        public void OnUpdate()
        {
            foreach (Session session in sessions.Values)
            {
                session.OnUpdate();
            }
        }

        /// <summary>
        /// Closes and drops every session and every handler.
        /// </summary>
        public void ClearAll()
        {
            foreach (Session session in sessions.Values)
            {
                session.ErrorCallback -= OnSessionError;
                session.Close();
            }
            sessions.Clear();
            m_messageDispatch.Clear();
        }

        private void OnSessionError(Session session, int e)
        {
            XDebug.LogError(string.Format("Session error:{0},{1}", session.SocketType, e));
        }
    }
}
