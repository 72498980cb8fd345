/*
 * Runs HTTP GET requests with UnityWebRequest and reports each one to an IWebCallBack. QuestData
 * starts a request. OnUpdate, which must be called regularly, first expires cached results and
 * then polls the pending list. A request fails after QuestOutTime seconds or on an HTTP or network
 * error; otherwise its downloaded bytes go to Send, and every request is disposed once reported.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace PrireLor.Common
{
    public class HttpQuest
    {
        const float QuestOutTime = 5;

        static List<HttpQuestPD> questList = new List<HttpQuestPD>(5);

        public static void QuestData(string url, IWebCallBack call)
        {

            // Only one request per URL at a time; a repeat while one is pending gets a
            // "downloading" error and sends nothing.
            if (questList.Find((d) => d.url == url) != null)
            {
                SendError(url, "downloading", call);
                return;
            }

            HttpQuestPD quest = new HttpQuestPD();

            questList.Add(quest);
            quest.www = UnityWebRequest.Get(url);
            quest.call = call;
            quest.url = url;
            // Deadline in real seconds: a request started at 100 s times out once the clock passes
            // 105 s.
            quest.timer = Time.realtimeSinceStartup + QuestOutTime;
            quest.www.SendWebRequest();
        }

        public static void OnUpdate()
        {
            HttpQuestCache.OnUpdate();

            for (int i = 0; i < questList.Count; i++)
            {
                var q = questList[i];
                if (q.www != null)
                {
                    if (Time.realtimeSinceStartup > q.timer)
                    {
                        SendError(q, "请求超时！");
                        q.Dispose();

                        questList.RemoveAt(i);
                        i--;
                        // After a timeout or an error the scan stops, so the remaining requests
                        // are checked on the next call.
                        break;
                    }

                    if (q.www.isDone)
                    {
                        if (q.www.isHttpError || q.www.isNetworkError)
                        {
                            SendError(q, q.www.error);
                            q.Dispose();
                            questList.RemoveAt(i);
                            i--;
                            break;
                        }
                        else
                        {
                            // Removed before the callback so the callback can request the same URL
                            // again without hitting the "downloading" check. Disposed afterwards,
                            // because Send reads the download buffer first.
                            questList.RemoveAt(i);
                            i--;
                            SendData(q);
                            q.Dispose();
                        }
                    }
                }
            }
        }

        static void SendError(HttpQuestPD quest, string error)
        {
            SendError(quest.url, error, quest.call);
        }

        static void SendError(string url, string error, IWebCallBack call)
        {
            call.Error(url, error);
        }

        static void SendData(HttpQuestPD quest)
        {
            quest.call.Send(quest.url, quest.www.downloadHandler.data);
        }



        /// <summary>
        /// Drops every pending request without calling its callback.
        /// </summary>
        public static void Clear()
        {
            HttpQuestCache.Clear();
            for (int i = 0; i < questList.Count; i++)
            {
                questList[i].Dispose();
            }
            questList.Clear();
        }

        public class HttpQuestPD : System.IDisposable
        {
            public float timer;
            public string url;
            public UnityWebRequest www;
            public IWebCallBack call;

            public void Dispose()
            {
                this.www.Dispose();
                this.call = null;
            }
        }
    }
}
