/*
 * Keeps named cooldowns measured in real time since startup. CDMgr holds one CD per key and ticks
 * them all each Update. When one runs out, CDMgr raises OnCDOver with the key and drops the entry.
 * The static methods forward to the single Instance, and unknown keys read as 0 time left and 0
 * percent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PrireLor.Common
{
    public class CDMgr : MonoSingletion<CDMgr>
    {
        public Action<string> OnCDOver;
        Dictionary<string, CD> cdDic = new Dictionary<string, CD>();

        /// <summary>
        /// Keys whose cooldown ended during the current Update; they are removed after the loop,
        /// unless an OnCDOver handler started them again.
        /// </summary>
        Queue<string> removeCD = new Queue<string>();

        void _SetCD(string key,float time,float cur)
        {
            // A time of 0 cancels: an existing cooldown is removed and OnCDOver fires at once,
            // while an unknown key is left alone.
            if(time == 0)
            {
                if(cdDic.ContainsKey(key))
                {
                    cdDic.Remove(key);
                    if(OnCDOver!=null)
                    {
                        OnCDOver(key);
                    }
                }
                return;
            }

            CD cd;
            // Setting an existing key restarts that cooldown from now with the new time and keeps
            // its callback.
            if(cdDic.ContainsKey(key))
            {
                cd = cdDic[key];
            }
            else
            {
                cd = new CD();
                cd.OnCDOver = () =>
                {
                    removeCD.Enqueue(key);
                    if (OnCDOver != null)
                    {
                        OnCDOver(key);
                    }
                };
                cdDic[key] = cd;
            }
            cd.SetDate(time,cur);
        }

        float _LeftTime(string key)
        {
            if (cdDic.ContainsKey(key))
            {
                return cdDic[key].LeftTime;
            }

            return 0;
        }

        float _Percent(string key)
        {
            if (cdDic.ContainsKey(key))
            {
                return cdDic[key].Percent;
            }

            return 0;
        }

        void Update()
        {
            // A copy is walked, as an OnCDOver handler may set or cancel cooldowns.
            var e = new Dictionary<string, CD>(cdDic).GetEnumerator();
            while (e.MoveNext())
            {
                if(e.Current.Value!=null)
                e.Current.Value.Update();
            }

            while(removeCD.Count>0)
            {
                string key = removeCD.Dequeue();
                CD cd;
                if (cdDic.TryGetValue(key, out cd) && cd.LeftTime <= 0)
                {
                    cdDic.Remove(key);
                }
            }
        }

        #region static
        public static bool HaveCD(string key)
        {
            if (!Instance.cdDic.ContainsKey(key))
            {
                return false;
            }
            else
            {
                // LeftTime keeps falling below zero after expiry, so the positive check also
                // covers an entry whose removal is still queued.
                return Instance.cdDic[key].LeftTime > 0;
            }
            
        }

        public static void SetCD(string key, float time, float cur)
        {
            Instance._SetCD(key, time, cur);
        }

        public static float LeftTime(string key)
        {
            return Instance._LeftTime(key);
        }

        public static float Percent(string key)
        {
            return Instance._Percent(key);
        }
        #endregion
    }

    public class CD
    {
        public Action OnCDOver;
        float time;

        float startTime;

        float cur;

        bool isOver = false;
        public float Percent
        {
            get
            {
                if (this.time == 0)
                {
                    return 0;
                }
                else
                {
                    // Fraction still remaining: time 10 with 4 seconds passed gives 6 / 10 = 0.6,
                    // counting down toward 0.
                    return LeftTime / time;
                }
            }
        }

        public float LeftTime
        {
            get { return time - (Time.realtimeSinceStartup - this.startTime); }
        }


        public void SetDate(float time, float cur)
        {
            this.time = time;
            this.startTime = Time.realtimeSinceStartup;
            isOver = false;
        }

        public void Update()
        {
            // isOver makes OnCDOver fire only once per SetDate.
            if(isOver)
            {
                return;
            }

            if (Time.realtimeSinceStartup - this.startTime >= time)
            {
                isOver = true;
                if (this.OnCDOver != null)
                {
                    this.OnCDOver();
                }
            }

        }
    }



}
