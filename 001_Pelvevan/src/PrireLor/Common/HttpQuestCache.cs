/*
 * Adds optional caching in front of HttpQuest. With a positive cacheTime, QuestData serves a
 * stored result by URL if there is one. Otherwise it registers an entry, requests the data and
 * fills the entry on success, and OnUpdate drops entries whose time has passed. A cacheTime of 0
 * or less bypasses the cache and discards any entry stored for that URL.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrireLor.Common
{
    public class HttpQuestCache
    {
        static Dictionary<string, CacheObj> cacheDic = new Dictionary<string, CacheObj>();

        /// <summary>
        /// Only entries holding data are in this list, so only they expire; the dictionary also
        /// holds entries still waiting on their request.
        /// </summary>
        static List<CacheObj> cacheList = new List<CacheObj>();

        public class CacheObj
        {
            public string url;
            public float endTime;
            public object data;
        }

        public class MCallBack<T> : IWebCallBack
        {
            WebCallBackNS<T> _call;
            System.Action<T> _dcall;

            public MCallBack(WebCallBackNS<T> call, System.Action<T> dcall)
            {
                _call = call;
                _dcall = dcall;
            }

            public void Error(string url, string e)
            {
                _call.Error(url, e);
            }

            /// <summary>
            /// Converts the bytes once, hands the result to the cache through _dcall and then
            /// delivers it with CallData, so Send on the wrapped callback is not used.
            /// </summary>
            public void Send(string url, byte[] d)
            {
                T a = _call.ConvertData(d);
                _dcall(a);
                _call.CallData(url, a);
            }
        }

        public static void QuestData<T>(string url, WebCallBackNS<T> call, float cacheTime = 0)
        {

            CacheObj itCache = null;
            if (cacheDic.TryGetValue(url, out itCache))
            {
                if (cacheTime <= 0 || itCache.data == null)
                {
                    cacheDic.Remove(url);
                    cacheList.Remove(itCache);
                }
                else
                {
                    // A cache hit answers synchronously, before QuestData returns, and sends no
                    // request.
                    call.CallData(url, (T)itCache.data);
                    return;
                }
            }

            if (cacheTime > 0)
            {
                itCache = new CacheObj();
                itCache.url = url;
                cacheDic.Add(url, itCache);
            }

            HttpQuest.QuestData(url, new MCallBack<T>(call, (d) =>
            {
                if (cacheTime > 0)
                {
                    CacheObj itcCache = null;
                    if (cacheDic.TryGetValue(url, out itcCache))
                    {
                        itcCache.data = d;
                        // Expiry counts from when the data arrives: cacheTime 30 with data at 12 s
                        // keeps it until 42 s.
                        itcCache.endTime = Time.realtimeSinceStartup + cacheTime;
                        cacheList.Add(itcCache);
                    }
                }
            }));
        }

        public static void OnUpdate()
        {
            for (int i = 0; i < cacheList.Count; i++)
            {
                var c = cacheList[i];

                if (Time.realtimeSinceStartup > c.endTime)
                {
                    cacheList.RemoveAt(i);
                    cacheDic.Remove(c.url);
                    i--;
                }
            }
        }

        public static void Clear(string url)
        {
            if (cacheDic.ContainsKey(url))
            {
                cacheList.Remove(cacheDic[url]);
                cacheDic.Remove(url);
            }
        }
        public static void Clear()
        {
            cacheList.Clear();
            cacheDic.Clear();
        }
    }
}
