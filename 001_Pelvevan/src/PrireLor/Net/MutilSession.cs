/*
 * Spreads outgoing messages across several gateway connections and merges what comes back into one
 * ordered stream. Each Connect owns one channel, along with its own delay average, loss rate,
 * queue and timers. The session's OnUpdate drives Connect.OnUpdate, and a Connect sends through
 * SendMessageFun only after a bind result registers it. The session stamps each message with a
 * sequence index and sorts connections so registered, recently used, fast and low-loss ones come
 * first; at most curMaxCount of them carry each index. Incoming game data is buffered by index and
 * dispatched in order, while the session state decides whether sends are queued, sent or dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;
using PrireLor.Net;

namespace PrireLor.Net
{
	public class MutilSession : Session
	{
		/// <summary>
		/// Seconds after a close before Connect.OnUpdate may reopen the channel; GoConnect also
		/// sets connectingTimer from it.
		/// </summary>
		private const float C_ReconnectTime = 3;
		/// <summary>
		/// Seconds a new channel has before connectTimer closes it with 200001, unless a successful
		/// send extends the deadline first.
		/// </summary>
		private const float C_RegisterTime = 3;
		/// <summary>
		/// Idle limit set after each successful send; an unregistered or short-lived channel is
		/// closed once it passes.
		/// </summary>
		private const float C_ConnectTimeOut = 8;
		/// <summary>
		/// Grace period that registered connections keep after the gateway starts a remote
		/// shutdown.
		/// </summary>
		private const float C_ShutWaitTime = 1;

		/// <summary>
		/// Argument expected by SetAddress; sendCount caps how many gateways carry each message.
		/// </summary>
		public class AddressInfo
		{
			public List<GatewayAddress> address;
			public int sendCount;
		}

		/// <summary>
		/// Rolling average of the last ten round trips in milliseconds, timed from Record to End.
		/// delay stays at long.MaxValue until the first End, so unmeasured connections sort last.
		/// </summary>
		public class NetSpeed
		{
			public long delay = long.MaxValue;
			private long[] delayArr = new long[10];

			private int curCount = 0;
			private int curIndex = 0;
			private long start = 0;

			public void Record()
			{
				start = TimeHelper.Now(TimeSpan.TicksPerMillisecond);
			}

			public void End()
			{
				long cur = TimeHelper.Now(TimeSpan.TicksPerMillisecond) - start;

				// Writes into a ring of ten slots and curCount stops at ten, so once the ring is
				// full the average covers exactly the latest ten samples; samples of 40 and 60 ms
				// give a delay of 50.
				delayArr[curIndex] = cur;
				curIndex++;
				curCount++;

				curCount = Mathf.Min(curCount, delayArr.Length);
				curIndex %= delayArr.Length;

				long sum = 0;
				for (int i = 0; i < curCount; i++)
				{
					sum += delayArr[i];
				}
				delay = sum / curCount;
			}


			public void Reset()
			{
				delay = long.MaxValue;
				start = 0;

				curCount = 0;
				curIndex = 0;

				for (int i = 0; i < delayArr.Length; i++)
				{
					delayArr[i] = 0;
				}
			}
		}

		/// <summary>
		/// Loss ratio used for sorting. The send count starts at 10, so one loss with no sends yet
		/// gives 1/10 = 0.1 rather than 1.0.
		/// </summary>
		public class NetLost
		{
			private long allSendCount = 10;
			private long allCloseCount = 0;


			public float Rate { get { return (float)allCloseCount / (float)allSendCount; } }

			public void AddSend()
			{
				allSendCount++;
			}

			public void AddLost()
			{
				allCloseCount++;
			}

			public void Reset()
			{
				allSendCount = 10;
				allCloseCount = 0;
			}
		}

		/// <summary>
		/// One gateway link: its channel, its timers in Time.realtimeSinceStartup seconds, and the
		/// messages held in infoQueue until the gateway confirms registration.
		/// </summary>
		public class Connect
		{
			public MutilSession session;
			public Action<Connect, MPInfo> OnSendCall;
			public Action<Connect> OnRegisterCall;

			public ushort id;

			public float heart;
			/// <summary>
			/// Deadline for the heartbeat reply; float.MaxValue means no reply is awaited.
			/// </summary>
			public float heartTimer_rc = float.MaxValue;
			public float connectTimer;
			public float reconnectTimer;
			public AChannel channel;
			public IPEndPoint address;

			public Queue<MPInfo> infoQueue = new Queue<MPInfo>(10);
			public NetLost netLost = new NetLost();
			public NetSpeed netSpeed = new NetSpeed();
			public bool registered = false;


			public long ChannelId { get { return channel.Id; } }

			/// <summary>
			/// The default -1, like 200000 and 200001, is not counted as a loss; any other code
			/// raises the loss rate. Queued messages are discarded and the reconnect delay starts.
			/// </summary>
			public void Close(int e = -1)
			{
				if (channel != null)
				{
					channel.Close();
					channel = null;
				}
				registered = false;
				infoQueue.Clear();

				if (e != -1 && e != (int)MessageError.TimeOut && e != (int)MessageError.RemoteShut)
				{
					netLost.AddLost();
				}

				reconnectTimer = Time.realtimeSinceStartup + C_ReconnectTime;

			}

			public void ClearNetData()
			{
				netLost.Reset();
				netSpeed.Reset();
			}

			public bool IsConnect
			{
				get
				{
					return channel != null;
				}
			}

			public void Send(MPInfo info)
			{
				if (registered)
				{
					SendEx(info);
				}
				else
				{
					infoQueue.Enqueue(info);
				}
			}

			/// <summary>
			/// Ends the timing begun in OnCreatChannel, so the first delay sample is the time from
			/// opening the channel to the bind result. It then informs the session before flushing
			/// the messages queued while unregistered.
			/// </summary>
			public void OnRegister()
			{
				netSpeed.End();

				registered = true;
				OnRegisterCall(this);

				while (infoQueue.Count > 0)
				{
					MPInfo info = infoQueue.Dequeue();

					SendEx(info);
				}
			}

			private void SendEx(MPInfo info)
			{
				OnSendCall(this, info);
			}

			/// <summary>
			/// Counts the heartbeat as a send and starts a timing that OnReciveHeart ends.
			/// </summary>
			public void SendHeart(MemoryStream stream)
			{
				if (registered)
				{
					channel.Send(stream);

					netLost.AddSend();

					netSpeed.Record();
				}
			}


			public void OnReciveHeart()
			{
				netSpeed.End();
				heartTimer_rc = float.MaxValue;
			}

			/// <summary>
			/// connectTimer gives the channel C_RegisterTime seconds; each OnSendSucces later moves
			/// it to C_ConnectTimeOut from that send.
			/// </summary>
			public void OnCreatChannel()
			{
				netSpeed.Record();
				heart = Time.realtimeSinceStartup + session.HeartTime;
				connectTimer = Time.realtimeSinceStartup + C_RegisterTime;
			}

			public void OnSendSucces()
			{
				netLost.AddSend();
				connectTimer = Time.realtimeSinceStartup + C_ConnectTimeOut;
			}

			/// <summary>
			/// A registered long connection sends a heartbeat every HeartTime seconds and closes
			/// with 200002 if no reply arrives within a further HeartTime. In every other case it
			/// closes with 200001 once connectTimer passes. A closed connection reopens after
			/// C_ReconnectTime, but only while the session is long-lived and in the Connect state.
			/// </summary>
			public void OnUpdate()
			{
				if (IsConnect)
				{
					if (session.LongConnect)
					{
						if (registered && session.IsConnect)
						{
							if (Time.realtimeSinceStartup > heartTimer_rc)
							{
								session.CloseConnect(this, (int)MessageError.HeartTimeOut);
								heartTimer_rc = float.MaxValue;
							}
							else if (Time.realtimeSinceStartup > heart)
							{
								SendHeart(session.GetHeartStream());
								heart = Time.realtimeSinceStartup + session.HeartTime;
								heartTimer_rc = Time.realtimeSinceStartup + session.HeartTime;
							}
						}
						else
						{
							// Also reached while the session is in RemoteShut, which is how the
							// C_ShutWaitTime grace set by GoRemoteShut expires.
							if (Time.realtimeSinceStartup > connectTimer)
							{
								session.CloseConnect(this, (int)MessageError.TimeOut);
							}
						}
					}
					else
					{
						if (Time.realtimeSinceStartup > connectTimer)
						{
							session.CloseConnect(this, (int)MessageError.TimeOut);
						}
					}

				}
				else if (session.LongConnect && session.IsConnect && Time.realtimeSinceStartup > reconnectTimer)
				{
					session.CreatChannel(this);
				}
			}
		}

		public enum CState
		{
			Connect = 0,
			Disconnect,
			Connecting,
			RemoteShut
		}

		/// <summary>
		/// Positive values make the session long-lived, with heartbeats and reconnects; the default
		/// -1 lets channels close after idle time.
		/// </summary>
		private readonly float HeartTime;
		private IMessageDispatch messageDispatch;
		private float heartTimer = 0;
		private CState mState;
		private float connectingTimer = 0;
		/// <summary>
		/// How many connections may carry one sequence index; set by SetAddress.
		/// </summary>
		private int curMaxCount;

		private Queue<MPInfo> infoQueue;
		private List<Connect> connects;
		private Dictionary<long, Connect> connectDic;

		public bool LongConnect { get { return HeartTime > 0; } }
		public override bool IsConnect { get { return mState == CState.Connect; } }

		public MutilSession(enSocketType type, AService service, IMessageDispatch messageDispatch, float heartTime = -1) : base(type, service)
		{

			HeartTime = heartTime;
			this.messageDispatch = messageDispatch;

			connectDic = new Dictionary<long, Connect>();
			connects = new List<Connect>();

			messagePacker = new MessagePacker();

			infoQueue = new Queue<MPInfo>();

			m_nIndexSend = 1;
			mState = CState.Disconnect;
		}

		public override void Close()
		{
			for (int i = 0; i < connects.Count; i++)
			{
				connects[i].Close();
			}
			connectDic.Clear();
			OnAllClose();
		}

		private void ResetData()
		{
			mpInfoCache.Clear();

			m_nIndexReceive = 0;
			m_nIndexSend = 1;
			m_nKeyRegister.Reset();

			indexCount.Clear();

			infoQueue.Clear();
		}

		/// <summary>
		/// RemoteShut drops every message. From Disconnect, sequence counters and caches are reset
		/// and all channels opened. The state is then Connecting, so the message waits in infoQueue
		/// until OnRegisterFun flushes it.
		/// </summary>
		public override void Send(MPInfo info)
		{
			if (mState == CState.RemoteShut)
			{
				return;
			}

			if (mState == CState.Disconnect)
			{
				ResetData();
				GoConnect();
			}

			if (mState == CState.Connecting)
			{
				infoQueue.Enqueue(info);
				return;
			}

			SendInfoEx(info);
		}

		private void GoConnect()
		{
			mState = CState.Connecting;
			connectingTimer = Time.realtimeSinceStartup + C_ReconnectTime;

			for (int i = 0; i < connects.Count; i++)
			{
				Connect item = connects[i];

				if (item.channel == null)
				{
					CreatChannel(item);
				}
			}
		}

		public List<Connect> GetConnects()
		{
			return connects;
		}


		private readonly ClientConnectKey m_nKeyRegister = new ClientConnectKey(0, 0, 0);
		/// <summary>
		/// Maps a sequence index to the number of channels that have already written it.
		/// </summary>
		private Dictionary<uint, uint> indexCount = new Dictionary<uint, uint>();
		/// <summary>
		/// Connections that have sent since the last sort; SortFun ranks them ahead of the others.
		/// </summary>
		private List<Connect> sendRecordList = new List<Connect>();

		uint m_nIndexSend;
		uint m_nIndexReceive;

		/// <summary>
		/// Stamps the next index and time, then walks the sorted connections, opening closed ones
		/// and handing over the message until curMaxCount channels have written it. With
		/// curMaxCount 2 and three registered connections, the first two send and the loop returns
		/// before the third. An unregistered connection only queues the message, so the loop moves
		/// on to the next.
		/// </summary>
		private void SendInfoEx(MPInfo info)
		{
			heartTimer = Time.realtimeSinceStartup + HeartTime;

			info.nIndex = m_nIndexSend;
			info.nTime = (uint)TimeHelper.Now(TimeSpan.TicksPerSecond);
			m_nIndexSend++;

			ConnectsSort();
			for (int i = 0; i < connects.Count; i++)
			{
				uint sentCount;
				if (indexCount.TryGetValue(info.nIndex, out sentCount) && sentCount >= curMaxCount)
				{
					return;
				}

				Connect item = connects[i];
				if (item.channel == null)
				{
					CreatChannel(item);
				}

				item.Send(info);
			}
		}

		private float __sortTimer = 0;

		/// <summary>
		/// Re-sorts at most once every 60 seconds unless forced. sendRecordList is cleared after
		/// the sort, so recent use affects only one sort.
		/// </summary>
		private void ConnectsSort(bool force = false)
		{
			if (Time.realtimeSinceStartup < __sortTimer && force == false)
			{
				return;
			}

			__sortTimer = Time.realtimeSinceStartup + 60;
			sendRecordList.Sort(SortFun);
			for (int i = 2; i < sendRecordList.Count; i++)
			{
				sendRecordList.Remove(sendRecordList[i]);
			}

			connects.Sort(SortFun);
			sendRecordList.Clear();
		}

		private void SendInfoQueue()
		{
			while (infoQueue.Count > 0)
			{
				MPInfo info = infoQueue.Dequeue();
				SendInfoEx(info);
			}
		}

		/// <summary>
		/// Orders connections registered first, then those in sendRecordList, then by lower average
		/// delay, then by lower loss rate.
		/// </summary>
		private int SortFun(Connect a, Connect b)
		{
			int result = 0;

			result = b.registered.CompareTo(a.registered);
			if (result != 0)
			{
				return result;
			}

			result = sendRecordList.Contains(b).CompareTo(sendRecordList.Contains(a));
			if (result != 0)
			{
				return result;
			}

			result = a.netSpeed.delay.CompareTo(b.netSpeed.delay);
			if (result != 0)
			{
				return result;
			}


			result = a.netLost.Rate.CompareTo(b.netLost.Rate);
			return result;
		}

		/// <summary>
		/// Runs once per shutdown. Unregistered connections close at once, while registered ones
		/// get C_ShutWaitTime before Connect.OnUpdate closes them. No reconnect happens because
		/// IsConnect is false, and closing the last connection returns the session to Disconnect
		/// through OnAllClose.
		/// </summary>
		private void GoRemoteShut(Connect c, int reason)
		{
			if (mState == CState.RemoteShut) return;

			mState = CState.RemoteShut;

			for (int i = 0; i < connects.Count; i++)
			{
				Connect item = connects[i];
				if (item.IsConnect == false)
				{
					continue;
				}

				if (item.registered == false)
				{
					CloseConnect(item, reason);
				}
				else
				{
					item.connectTimer = Time.realtimeSinceStartup + C_ShutWaitTime;
				}
			}

			CloseConnect(c, reason);
		}

		/// <summary>
		/// Rechecks the count for this index at the moment of writing, because a message queued on
		/// an unregistered connection may already have reached curMaxCount elsewhere.
		/// </summary>
		private void SendMessageFun(Connect c, MPInfo info)
		{
			uint nIndex = info.nIndex;
			uint sentCount;

			indexCount.TryGetValue(nIndex, out sentCount);
			if (sentCount >= curMaxCount)
			{
				return;
			}

			if (sendRecordList.Contains(c) == false)
			{
				sendRecordList.Add(c);
			}

			MemoryStream ms = messagePacker.SerializeTo(info);
			c.channel.Send(ms);

			indexCount[nIndex] = sentCount + 1u;

			c.OnSendSucces();
		}

		/// <summary>
		/// The first connection to register ends the Connecting state and releases the messages
		/// queued by Send.
		/// </summary>
		private void OnRegisterFun(Connect c)
		{
			if (mState == CState.Connecting)
			{
				mState = CState.Connect;
				SendInfoQueue();
			}
		}


		/// <summary>
		/// Reuses Connect objects by position: any open channel is closed and the id, endpoint and
		/// statistics are rewritten, then extra objects are removed. Clearing connectDic first
		/// makes callbacks from old channels be ignored. Three addresses with sendCount 2 give a
		/// curMaxCount of 2.
		/// </summary>
		public override void SetAddress(object address)
		{
			connectDic.Clear();
			AddressInfo addressInfo = address as AddressInfo;

			curMaxCount = Mathf.Min(addressInfo.address.Count, addressInfo.sendCount);

			for (int i = 0; i < addressInfo.address.Count; i++)
			{
				Connect item = null;

				if (connects.Count > i)
				{
					item = connects[i];
					if (item.IsConnect)
					{
						item.Close();
					}
				}
				else
				{
					item = new Connect();
					item.OnSendCall = SendMessageFun;
					item.OnRegisterCall = OnRegisterFun;

					item.session = this;

					connects.Add(item);
				}

				GatewayAddress ga = addressInfo.address[i];

				item.id = ga.nID;
				item.address = NetworkHelper.ToIPEndPoint(ga.strAddress, (int)ga.nPort);

				item.ClearNetData();
			}

			while (connects.Count > addressInfo.address.Count)
			{
				Connect item = connects[addressInfo.address.Count];

				if (item.IsConnect)
				{
					item.Close();
				}
				connects.RemoveAt(addressInfo.address.Count);
			}
		}

		public override void OnUpdate()
		{
			if (mState == CState.Disconnect)
			{
				return;
			}

			if (connects != null)
			{
				for (int i = 0; i < connects.Count; i++)
				{
					connects[i].OnUpdate();
				}
			}
		}

		private void CreatChannel(Connect c)
		{
			// Channel events are mapped back to this Connect through connectDic by channel id; the
			// read handler keeps the channel it was made for.
			AChannel channel = c.channel = Service.ConnectChannel(c.address);
			c.channel.ErrorCallback += OnErrorCallback;
			c.channel.ReadCallback += (ms) => { OnReadCallback(channel, ms); };

			c.channel.Start();

			connectDic[c.ChannelId] = c;

			// Starts the delay timing and the registration deadline.
			c.OnCreatChannel();
		}

		private void OnErrorCallback(AChannel c, int e)
		{

			Connect connect = null;
			if (connectDic.TryGetValue(c.Id, out connect) == false)
			{
				return;
			}

			CloseConnect(connect, e);
		}

		private void OnReadCallback(AChannel c, MemoryStream m)
		{
			Connect connect = null;
			if (connectDic.TryGetValue(c.Id, out connect) == false)
			{
				XDebug.LogError("OnReadCallback No Connect:" + c.Id);
				return;
			}

			MPInfo mi = messagePacker.DeserializeFrom(m);

			// Gateway control messages go to their handlers by mainId and subId; every other
			// mainId is game data for ordered delivery.
			if (mi.mainId == GatewayMessage.MDM_GW_GatewayServer)
			{
				if (mi.subId == GatewayMessage.SUB_GW_S_ResultBind3)
				{
					OnSUB_GW_S_ResultBind3(mi.data, connect);
				}
				else if (mi.subId == GatewayMessage.SUB_GW_S_ResultBind2)
				{
					OnSUB_GW_S_ResultBind2(mi.data, connect);
				}
				else if (mi.subId == GatewayMessage.SUB_GW_S_ResultRegister3)
				{
					OnSUB_GW_S_ResultRegister3(mi.data, connect);
				}
				else if (mi.subId == GatewayMessage.SUB_GW_S_ResultRegister2)
				{
					OnSUB_GW_S_ResultRegister2(mi.data, connect);
				}
				else if (mi.subId == GatewayMessage.SUB_GW_S_CloseConnect3)
				{
					OnSUB_GW_S_CloseConnect3(mi.data, connect);
				}
				else if (mi.subId == GatewayMessage.SUB_GW_S_CloseConnect2)
				{
					OnSUB_GW_S_CloseConnect2(mi.data, connect);
				}
				else if (mi.subId == GatewayMessage.SUB_GW_S_HeartGateway2)
				{
					OnSUB_GW_S_HeartGateway2(mi.data, connect);
				}

			}
			else if (mi.mainId == GatewayMessage.MDM_KN_COMMAND)
			{
				if (mi.subId == GatewayMessage.SUB_KN_DETECT_SOCKET)
				{
					OnSUB_KN_DETECT_SOCKET(mi.data, connect);
				}
			}
			else
			{
				OnGameData(mi, connect);
			}
		}

		/// <summary>
		/// Removing the channel id first makes any further callbacks from it be ignored. Losing the
		/// last connection moves the session to Disconnect and, for long-lived sessions, reports
		/// the error. Otherwise, a connection that had been sending is dropped from the ranking and
		/// the list is re-sorted at once.
		/// </summary>
		private void CloseConnect(Connect c, int e)
		{
			connectDic.Remove(c.ChannelId);

			if (XDebug.Active())
			{
				XDebug.Log(string.Format("MutilSessionCloseConnect:{0},{1},{2},{3}", c.id, c.netSpeed.delay, c.netLost.Rate, e));
			}

			c.Close(e);
			if (connectDic.Count == 0)
			{
				OnAllClose();
				if (LongConnect)
				{
					OnError(e);
				}
			}
			else if (sendRecordList.Contains(c))
			{
				sendRecordList.Remove(c);
				ConnectsSort(true);
			}
		}

		private void CloseAll(int e)
		{
			Close();

			if (LongConnect)
			{
				OnError(e);
			}
		}

		private void OnAllClose()
		{
			mState = CState.Disconnect;
			sendRecordList.Clear();
		}

		/// <summary>
		/// On success, the first result fixes the gateway and client socket ids kept for the whole
		/// session, and later binds reuse them. The registration is sent with this connection's id,
		/// and then the connection is marked registered.
		/// </summary>
		private void OnSUB_GW_S_ResultBind3(byte[] data, Connect c)
		{
			CMD_GW_S_ResultBind3 result = Packet.Deserialize<CMD_GW_S_ResultBind3>(data);

			if (result.eError == GatewayErrorType.GatewayErrorType_Success)
			{
				if (m_nKeyRegister.nIDSocketGateway3 == 0)
				{
					m_nKeyRegister.nIDSocketGateway3 = result.nIDSocketGateway3;
					m_nKeyRegister.nIDSocketClient = result.nIDSocketClient;
					if (XDebug.Active()) XDebug.Log(string.Format("m_nKeyRegister:{0},{1},{2}", m_nKeyRegister.nIDSocketGateway3, m_nKeyRegister.nIDSocketClient, m_nKeyRegister.nIDGateway3));
				}

				CMD_GW_C_Register2 reg = new CMD_GW_C_Register2();
				reg.nKey = m_nKeyRegister;
				reg.nKey.nIDGateway3 = c.id;

				SendData(c.channel, GatewayMessage.MDM_GW_GatewayServer, GatewayMessage.SUB_GW_C_Register2, reg, (uint)TimeHelper.Now(TimeSpan.TicksPerSecond), 302);
				c.OnRegister();
			}
			else
			{
				XDebug.LogError(string.Format("OnSUB_GW_S_ResultBind3:{0},{1},{2}", SocketType, c.id, result.eError));
				CloseConnect(c, (int)MessageError.RemoteShut);
			}

		}

		/// <summary>
		/// A failed result here closes every connection, not only this one.
		/// </summary>
		private void OnSUB_GW_S_ResultBind2(byte[] data, Connect c)
		{
			CMD_GW_S_ResultBind2 result = Packet.Deserialize<CMD_GW_S_ResultBind2>(data);

			if (result.eError != GatewayErrorType.GatewayErrorType_Success)
			{
				XDebug.LogError(string.Format("OnSUB_GW_S_ResultBind2:{0},{1},{2}", SocketType, c.id, result.eError));
				CloseAll((int)MessageError.RemoteShut);
			}
		}

		/// <summary>
		/// A failure drops only this connection.
		/// </summary>
		private void OnSUB_GW_S_ResultRegister3(byte[] data, Connect c)
		{
			CMD_GW_S_ResultRegister3 result = Packet.Deserialize<CMD_GW_S_ResultRegister3>(data);

			if (result.eResult != GatewayErrorType.GatewayErrorType_Success)
			{
				XDebug.LogError(string.Format("OnSUB_GW_S_ResultRegister3:{0},{1},{2}", SocketType, c.id, result.eResult));
				CloseConnect(c, (int)MessageError.GatewayClose_RegisterFail3);
			}
		}

		/// <summary>
		/// A failure closes all connections with 300001.
		/// </summary>
		private void OnSUB_GW_S_ResultRegister2(byte[] data, Connect c)
		{
			CMD_GW_S_ResultRegister2 result = Packet.Deserialize<CMD_GW_S_ResultRegister2>(data);

			if (result.eResult != GatewayErrorType.GatewayErrorType_Success)
			{
				CloseAll((int)MessageError.GatewayClose_RegisterFail2);
				if (result.eResult == GatewayErrorType.GatewayErrorType_IPUnsame)
				{
					XDebug.LogError("串流到其他玩家的通信通道上了!");
				}
			}
		}

		/// <summary>
		/// Maps the reason to a MessageError, defaulting to GatewayClose_OtherException, and closes
		/// only this connection.
		/// </summary>
		private void OnSUB_GW_S_CloseConnect3(byte[] data, Connect c)
		{
			CMD_GW_S_CloseConnect3 result = Packet.Deserialize<CMD_GW_S_CloseConnect3>(data);

			MessageError err = MessageError.GatewayClose_OtherException;

			switch (result.eReason)
			{
				case CloseConnectReason.CloseConnectReason_ServerClose:
					{
						err = MessageError.GatewayClose_ServerClose3;
					}
					break;
				case CloseConnectReason.CloseConnectReason_ServerDisconnect:
					{
						err = MessageError.GatewayClose_ServerDisconnect3;
					}
					break;
				case CloseConnectReason.CloseConnectReason_ClientClose:
					{
						err = MessageError.GatewayClose_ClientClose3;
					}
					break;
				default: break;
			}
			XDebug.LogError(string.Format("OnSUB_GW_S_CloseConnect3:{0},{1},{2}", SocketType, c.id, (int)err));
			CloseConnect(c, (int)err);
		}

		/// <summary>
		/// Uses the same mapping, but starts a shutdown of the whole session.
		/// </summary>
		private void OnSUB_GW_S_CloseConnect2(byte[] data, Connect c)
		{
			CMD_GW_S_CloseConnect2 result = Packet.Deserialize<CMD_GW_S_CloseConnect2>(data);

			MessageError err = MessageError.GatewayClose_OtherException;

			switch (result.eReason)
			{
				case CloseConnectReason.CloseConnectReason_ServerClose:
					{
						err = MessageError.GatewayClose_ServerClose3;
					}
					break;
				case CloseConnectReason.CloseConnectReason_ServerDisconnect:
					{
						err = MessageError.GatewayClose_ServerDisconnect3;
					}
					break;
				case CloseConnectReason.CloseConnectReason_ClientClose:
					{
						err = MessageError.GatewayClose_ClientClose3;
					}
					break;
				default: break;
			}

			GoRemoteShut(c, (int)err);
		}

		private void OnSUB_GW_S_HeartGateway2(byte[] data, Connect c)
		{
			c.OnReciveHeart();
		}

		private void OnSUB_KN_DETECT_SOCKET(byte[] data, Connect c)
		{
			// Answers only on connected, registered connections.
			if (c.IsConnect && c.registered)
			{
				c.channel.Send(GetCheckHeartStream());
			}
		}

		private Dictionary<uint, MPInfo> mpInfoCache = new Dictionary<uint, MPInfo>();

		/// <summary>
		/// Delivers messages strictly by index and drops any already delivered or already cached,
		/// which happens when one message arrives over several gateways. When 5 is expected, index
		/// 7 is cached; index 5 is dispatched and delivery stops at the missing 6; index 6 then
		/// dispatches 6 and the cached 7.
		/// </summary>
		private void OnGameData(MPInfo mi, Connect c)
		{
			if (mi.nIndex < m_nIndexReceive)
			{
				return;
			}
			else
			{
				if (mpInfoCache.ContainsKey(mi.nIndex) == false)
				{
					if (m_nIndexReceive == mi.nIndex)
					{
						MPInfo mi2 = mi;
						while (mi2 != null)
						{

							m_nIndexReceive++;
							try
							{
								messageDispatch.MessageDispatch(mi2, SocketType);
							}
							catch (Exception exc)
							{
								XDebug.LogError(exc);
							}

							if (mpInfoCache.ContainsKey(m_nIndexReceive))
							{
								mi2 = mpInfoCache[m_nIndexReceive];
								mpInfoCache.Remove(m_nIndexReceive);
							}
							else
							{
								break;
							}
						}
						return;
					}

					mpInfoCache[mi.nIndex] = mi;
				}
			}
		}

		/// <summary>
		/// Writes straight to one channel, bypassing sequencing, the duplication limit and the
		/// connection queues.
		/// </summary>
		private void SendData(AChannel c, int mId, int sID, Packet vPacket, uint nTime = 0, uint nIndex = 0)
		{
			long length = 0;
			byte[] bytes = vPacket.ByteArray(out length);

			MPInfo mi = new MPInfo(bytes, length, mId, sID, nTime, nIndex);
			c.Send(messagePacker.SerializeTo(mi));
		}

		private MPInfo _gatewayHeartInfo;

		/// <summary>
		/// One cached message is reused for every heartbeat; only its time is refreshed.
		/// </summary>
		private MemoryStream GetHeartStream()
		{
			if (_gatewayHeartInfo == null)
			{
				_gatewayHeartInfo = new MPInfo(null, 0, GatewayMessage.MDM_GW_GatewayServer, GatewayMessage.SUB_GW_C_HeartGateway2, 0, 304);
			}

			_gatewayHeartInfo.nTime = (uint)TimeHelper.Now(TimeSpan.TicksPerSecond);
			return messagePacker.SerializeTo(_gatewayHeartInfo);
		}


		private MPInfo _checkHeartInfo;

		private MemoryStream GetCheckHeartStream()
		{
			if (_checkHeartInfo == null)
			{
				_checkHeartInfo = new MPInfo(null, 0, GatewayMessage.MDM_KN_COMMAND, GatewayMessage.SUB_KN_DETECT_SOCKET);
			}

			return messagePacker.SerializeTo(_checkHeartInfo);
		}

	}
}
