/*
 * Runs countdowns that only advance when the static Update is called, usually once per frame. Each
 * Timer adds itself to a shared static list when it is constructed and stays there until Dispose
 * or ClearAll. SetTime arms a countdown against Time.time; each Update then reports the whole
 * seconds left through OnSecond and fires OnOver once when the target time is reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrireLor;

namespace PrireLor.Common
{
    /// <summary>
    /// 计时器：同时能计数多个计时器，但此类没有LateUpate，不建议使用Wait长时间等待时使用，容易堆积或一次性loop太多次崩溃（已实现到Update，可放心使用）
    /// </summary>
    public class Timer
    {

        /// <summary>
        /// 更新函数（由外部调用,创建计时器后）
        /// </summary>
        public static void Update()
        {
            // A copy is walked, as an OnOver handler may dispose its timer.
            var timers = list.ToArray();
            for (int i = 0; i < timers.Length; i++)
            {
                timers[i].OnUpdate();
            }
        }

        /// <summary>
        /// 清理所有已创建计时器
        /// </summary>
        public static void ClearAll()
        {
            list.Clear();
        }

        public System.Action OnOver;

        public System.Action<int> OnSecond;

        private string m_key = null;
        private bool isOver = true;

        private float targetTime;
        /// <summary>
        /// Starts at -1 so the first update always reports a second; SetTime does not reset it.
        /// </summary>
        private int curSecond = -1;

        public Timer(string key = null)
        {
            m_key = key;

            list.Add(this);
        }

        /// <summary>
        /// 计时器到此时间后调起回调
        /// </summary>
        /// <param name="t"></param>
        public void SetTime(float t)
        {
            // Calling this again re-arms the timer from now and replaces any running countdown.
            // Example: at Time.time 10 with t 2.5, targetTime is 12.5.
            targetTime = Time.time + t;
            isOver = false;
        }

        private void OnUpdate()
        {
            if (isOver)
            {
                return;
            }

            // Runs before the end check so that the final 0 is reported before OnOver.
            TimeChange(targetTime - Time.time);

            if (Time.time < targetTime)
            {
                return;
            }

            isOver = true;

            if (OnOver != null)
            {
                var tList = OnOver.GetInvocationList();
                for (int i = 0; i < tList.Length; i++)
                {
                    var item = tList[i];
                    // Delegates with no target object, such as static methods, are skipped.
                    if (item.Target != null)
                    {
                        (item as System.Action).Invoke();
                    }
                }
            }
        }

        void TimeChange(float t)
        {
            // Remaining time rounds up: 1.9 seconds reports 2, and any negative value reports 0.
            int s = t < 0 ? 0 : Mathf.CeilToInt(t);
            if (curSecond != s)
            {
                curSecond = s;
                if (OnSecond != null)
                {
                    var tList = OnSecond.GetInvocationList();
                    for (int i = 0; i < tList.Length; i++)
                    {
                        var item = tList[i];
                        if (item.Target != null)
                        {
                            (item as System.Action<int>).Invoke(curSecond);
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            list.Remove(this);
        }

        private static List<Timer> list = new List<Timer>();
    }
}
