/*
 * Session is the base for network sessions: it holds the socket type, the service that opens
 * channels, a message packer and an error event that subclasses raise through OnError.
 * SingleSession runs one channel that opens on the first Send and tags outgoing messages with
 * increasing indices. Incoming messages are reordered by index before dispatch. Long-lived
 * sessions (positive heartTime) send heartbeats and report 200002 when a reply is late, while
 * short-lived ones close the channel ten seconds after the last send.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;

namespace PrireLor.Net
{
    public abstract class Session
    {
        public enSocketType SocketType { get; private set; }

        private Action<Session,int> errorCallback;

        /// <summary>
        /// Handlers are stored in a private delegate, so only OnError can raise them.
        /// </summary>
        public event Action<Session,int> ErrorCallback
        {
            add { errorCallback += value; }
            remove { errorCallback -= value; }
        }

        protected IMessagePacker<MPInfo> messagePacker = new MessagePacker();

        public AService Service { get; private set; }

        public abstract bool IsConnect { get; }

        public Session(enSocketType type, AService service)
        {
            SocketType = type;
            Service = service;
        }

        public abstract void Send(MPInfo info);

        public abstract void Close();
        public abstract void SetAddress(object address);

        public virtual void OnUpdate()
        {
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void OnError(int e)
        {
            if (errorCallback != null)
            {
                errorCallback(this, e);
            }
        }
    }

    /// <summary>
    /// 单线连接类
    /// </summary>
    public class SingleSession : Session
    {
  
        private AChannel channel;

        private readonly float HeartTime;
        private IPEndPoint address;

        private IMessageDispatch messageDispatch;

        public bool LongConnect { get { return HeartTime > 0; } }
        public override bool IsConnect { get { return channel != null; } }

        /// <summary>
        /// heartTimer is when the next heartbeat is due, connectTimer is when a short-lived channel
        /// closes, and heartTimer_rc is the reply deadline (float.MaxValue when no reply is
        /// awaited).
        /// </summary>
        private float heartTimer = -1;
        private float connectTimer=-1;
        private float heartTimer_rc = float.MaxValue;


        /// <summary>
        /// Send numbering starts at 1 and the expected receive index at 0; both are reset whenever
        /// a new channel opens.
        /// </summary>
        private uint m_nIndexSend = 1;
        private uint m_nIndexReceive = 0;

        private Dictionary<uint, MPInfo> mpInfoCache = new Dictionary<uint, MPInfo>();
        public SingleSession(enSocketType type, AService service, IMessageDispatch messageDispatch, float heartTime = -1) : base(type, service)
        {
            HeartTime = heartTime;
            this.messageDispatch = messageDispatch;
        }

        public void SetAddress(string address)
        {
            SetAddress(NetworkHelper.ToIPEndPoint(address));
        }

        /// <summary>
        /// Any argument that is not an IPEndPoint leaves the address null. An open channel is
        /// closed, so the next Send connects to the new address.
        /// </summary>
        public override void SetAddress(object address)
        {
            this.address = address as IPEndPoint;
            if (channel != null)
            {
                channel.Close();
                channel = null;
            }
        }


        public void SetAddress(string host, string port)
        {
            SetAddress(NetworkHelper.ToIPEndPoint(host,int.Parse(port)));
        }

        /// <summary>
        /// Only long-lived sessions report the error; dropping the reference makes the next Send
        /// open a new channel.
        /// </summary>
        private void OnErrorCallback(AChannel c, int e)
        {
            if (HeartTime > 0)
            {
                OnError(e);
            }
            channel = null;
        }

        /// <summary>
        /// Indices already delivered or already cached are dropped, and an out-of-order message
        /// waits in mpInfoCache. An in-order message is dispatched, followed by any cached
        /// successors.
        /// </summary>
        private void OnReadCallback(MemoryStream m)
        {
            MPInfo mi = messagePacker.DeserializeFrom(m);
            if(mi.nIndex<m_nIndexReceive)
            {
                return;
            }
           
            if (mpInfoCache.ContainsKey(mi.nIndex) == false)
            {
                if (m_nIndexReceive == mi.nIndex)
                {
                    MPInfo miTemp = mi;
                    while (miTemp != null)
                    {
                        m_nIndexReceive++;
                        try
                        {
                            // A reply carrying the heartbeat's ids clears the reply deadline.
                            if (miTemp.mainId == PlatformMessage.MDM_CS_Platform && miTemp.subId == PlatformMessage.SUB_CS_S_HeartLogic)
                            {
                                heartTimer_rc = float.MaxValue;
                            }

                            messageDispatch.MessageDispatch(miTemp, SocketType);
                        }
                        catch (Exception exc)
                        {
                            XDebug.LogError(exc);
                        }

                        if (mpInfoCache.ContainsKey(m_nIndexReceive))
                        {
                            miTemp = mpInfoCache[m_nIndexReceive];
                            mpInfoCache.Remove(m_nIndexReceive);
                        }
                        else
                        {
                            break;
                        }
                    } return;
                }

                mpInfoCache[mi.nIndex] = mi;
            }
        }

        public override void Send(MPInfo info)
        {
            if (channel == null)
            {
                ConnectChannel();
            }

            if (channel == null)
            {
                return;
            }

            // Each send on a short-lived session moves its idle close ten seconds ahead.
            if (!LongConnect)
            {
                connectTimer = Time.realtimeSinceStartup + 10f;
            }

            info.nIndex = m_nIndexSend;
            m_nIndexSend++;
            channel.Send(messagePacker.SerializeTo(info));
        }


        public override void Close()
        {
            if (channel != null)
            {
                channel.Close();
                channel = null;
            }
        }
     
        /// <summary>
        /// On a long-lived session, a missed reply closes the channel and reports 200002. Otherwise
        /// a heartbeat goes out every HeartTime seconds, and its reply is due within the next
        /// HeartTime.
        /// </summary>
        public override void OnUpdate()
        {
            if (channel != null)
            {
                if (LongConnect)
                {
                    if (Time.realtimeSinceStartup > heartTimer_rc)
                    {
                        Close();
                        heartTimer_rc = float.MaxValue;
                        OnError((int)MessageError.HeartTimeOut);
                    }
                    else if (Time.realtimeSinceStartup > heartTimer)
                    {
                        heartTimer = Time.realtimeSinceStartup + HeartTime;
                        channel.Send(GetHeartStream());

                        heartTimer_rc = Time.realtimeSinceStartup + HeartTime;
                    }
                }
                else
                {
                    if (Time.realtimeSinceStartup > connectTimer)
                    {
                        Close();
                    }
                }
            }
        }

        private void ConnectChannel()
        {
            channel = Service.ConnectChannel(address);
            channel.ErrorCallback += OnErrorCallback;
            channel.ReadCallback += OnReadCallback;
            channel.Start();

            if (LongConnect)
            {
                heartTimer = Time.realtimeSinceStartup + HeartTime;
            }
            // Resetting the indices here keeps the numbering in step with the freshly opened
            // channel.
            mpInfoCache.Clear();
            m_nIndexReceive = 0;
            m_nIndexSend = 1;
        }

        private MPInfo _heartinfo;

        /// <summary>
        /// The cached message is reused; only its time changes.
        /// </summary>
        private MemoryStream GetHeartStream()
        {
            if (_heartinfo == null)
            {
                _heartinfo = new MPInfo(null, 0, PlatformMessage.MDM_CS_Platform, PlatformMessage.SUB_CS_C_HeartLogic);
            }
            _heartinfo.nTime = (uint)TimeHelper.Now(TimeSpan.TicksPerSecond);
            return messagePacker.SerializeTo(_heartinfo);
        }
    }

}
