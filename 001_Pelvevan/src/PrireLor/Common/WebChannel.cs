/*
 * Sends byte payloads as HTTP POST with UnityWebRequest. Requests that have a callback are kept in
 * ssPool until OnUpdate, called each frame, sees them finish. The callback gets the error text and
 * null on failure, or null and the response bytes on success.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace PrireLor.Common
{
	/// <summary>
	/// 网络请求频道 - 处理web通信
	/// </summary>
	public class WebChannel
	{
		public WebChannel()
		{
			ssPool = new List<SendStruct>();
		}

		private List<SendStruct> ssPool;

		public void Send(string url, byte[] data, Action<string, byte[]> callback)
		{
			if (callback == null)
			{
				// Without a callback the request is not tracked and has a 30 second timeout;
				// tracked requests use 15 seconds.
				UnityWebRequest request = UnityWebRequest.Put(url, data);
				request.method = "POST";

				request.timeout = 30;
				request.SendWebRequest();
			}
			else
			{
				SendStruct ss = new SendStruct();
				ssPool.Add(ss);
				ss.request = UnityWebRequest.Put(url, data);
				ss.request.method = "POST";

				ss.request.timeout = 15; //超时时长15s

				ss.callback = callback;
				ss.request.SendWebRequest();
			}
		}

		/// <summary>
		/// Update的时候轮询检查结果
		/// </summary>
		public void OnUpdate()
		{
			for (int i = 0; i < ssPool.Count; i++)
			{
				SendStruct cs = ssPool[i];

				if (cs.request.isDone)
				{
					ssPool.RemoveAt(i);
					// Stepping back after RemoveAt keeps the next entry from being skipped.
					i--;

					if (cs.request.isHttpError || cs.request.isNetworkError)
					{
						cs.callback(cs.request.error, null);
					}
					else
					{
						cs.callback(null, cs.request.downloadHandler.data);
					}

					cs.Dispose();
				}
			}
		}

		/// <summary>
		/// 清理，丢弃所有指令
		/// </summary>
		public void Clear()
		{
			// Pending requests are disposed without their callbacks being called.
			for (int i = 0; i < ssPool.Count; i++)
			{
				ssPool[i].Dispose();
			}

			ssPool.Clear();
		}

		/// <summary>
		/// 发送的数据结构
		/// </summary>
		public class SendStruct : IDisposable
		{
			public UnityWebRequest request;
			public Action<string, byte[]> callback;

			public void Dispose()
			{
				request.Dispose();
				callback = null;
			}
		}
	}
}
