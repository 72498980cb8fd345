/*
 * Talks to the data server over HTTP: Quest POSTs a message's data to the server's URL with its
 * [MessageID] as the query (MainID, SubID); the answer's body goes to the listener registered for
 * that ID. OnUpdate, called each frame, hands finished answers to the listeners on the main thread.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace NordeRen.Base
{
    public class NetMgr
    {
        string url;
        /// <summary>
        /// Listeners are keyed by Key(mainID, subID); several listeners for one ID are combined
        /// into one multicast delegate.
        /// </summary>
        Dictionary<ulong, Action<byte[]>> listeners = new Dictionary<ulong, Action<byte[]>>();
        List<KeyValuePair<ulong, UnityWebRequest>> requests = new List<KeyValuePair<ulong, UnityWebRequest>>();

        public NetMgr(string url)
        {
            this.url = url;
        }

        static ulong Key(uint mainID, uint subID)
        {
            // The main ID goes in the high 32 bits and the sub ID in the low 32, so each pair gets
            // its own key: MainID 1, SubID 2 gives 0x0000000100000002.
            return ((ulong)mainID << 32) | subID;
        }

        public void RegisterListener(uint mainID, uint subID, Action<byte[]> listener)
        {
            Action<byte[]> old;
            listeners.TryGetValue(Key(mainID, subID), out old);
            // TryGetValue leaves old null for a new ID, and null + listener is just listener.
            // Registering the same delegate twice makes it run twice per answer.
            listeners[Key(mainID, subID)] = old + listener;
        }

        public void Quest(IMessage message)
        {
            var id = (MessageIDAttribute)Attribute.GetCustomAttribute(message.GetType(), typeof(MessageIDAttribute));
            if (id == null)
            {
                XDebug.LogError("Message has no MessageID:" + message.GetType().Name);
                return;
            }

            byte[] data;
            message.ToData(out data);
            var request = new UnityWebRequest(string.Format("{0}?MainID={1}&SubID={2}", url, id.MainID, id.SubID), "POST",
                new DownloadHandlerBuffer(), new UploadHandlerRaw(data) { contentType = "application/json" });
            // The timeout is in seconds; a slower request ends with an error, which OnUpdate logs.
            request.timeout = 15;
            request.SendWebRequest();
            // SendWebRequest only starts the request. It is kept with its key so OnUpdate can find
            // the listener once the request is done.
            requests.Add(new KeyValuePair<ulong, UnityWebRequest>(Key(id.MainID, id.SubID), request));
        }

        public void OnUpdate()
        {
            for (int i = 0; i < requests.Count; i++)
            {
                var key = requests[i].Key;
                var request = requests[i].Value;
                if (!request.isDone)
                {
                    continue;
                }

                // Stepping i back after RemoveAt keeps the loop on the element that moved into
                // slot i.
                requests.RemoveAt(i);
                i--;
                if (request.isNetworkError || request.isHttpError)
                {
                    XDebug.LogError(string.Format("{0} error:{1}", request.url, request.error));
                }
                else
                {
                    Action<byte[]> listener;
                    // An answer for an ID with no listener is dropped; the request is still
                    // disposed.
                    if (listeners.TryGetValue(key, out listener) && listener != null)
                    {
                        listener(request.downloadHandler.data);
                    }
                }
                request.Dispose();
            }
        }
    }
}
