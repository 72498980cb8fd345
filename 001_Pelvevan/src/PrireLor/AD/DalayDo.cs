/*
 * Small delayed-action queue driven by OnUpdata, which ADBase calls every frame: DoFrame runs an
 * action after a set number of OnUpdata calls, and DoSecond runs one after a span of Time.time.
 * Each action runs once and is then removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrireLor.AD
{
    public class DalayDo
    {
        public class DoItem
        {
            public int type; //0 frame 1 second
            public Action OnDo;
            public float dueTime;
            /// <summary>
            /// For frame items, frameCount counts calls and targetFrames is the target count; for
            /// second items, dueTime is the Time.time at which the action is due.
            /// </summary>
            public int frameCount;
            public int targetFrames;
        }
        private List<DoItem> items;
        public DalayDo()
        {
            items = new List<DoItem>();
        }
        public void OnUpdata()
        {
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                bool doit = false;
                if (item.type == 0) //frame
                {
                    // Counted per OnUpdata call, so DoFrame(3, a) runs a on the third call.
                    item.frameCount++;
                    if (item.frameCount >= item.targetFrames)
                    {
                        doit = true;
                    }
                }
                else if (item.type == 1) //second
                {
                    // The time must be strictly past the due time: DoSecond(0.5f, a) called at 10
                    // s runs on the first call after 10.5 s.
                    if (Time.time > item.dueTime)
                    {
                        doit = true;
                    }
                }
                if (doit)
                {
                    item.OnDo();
                    items.RemoveAt(i);
                    i--;
                }
            }
        }
        public void DoFrame(int f, Action a)
        {
            DoItem item = new DoItem();
            item.type = 0;
            item.OnDo = a;
            item.targetFrames = f;
            items.Add(item);
        }

        public void DoSecond(float s, Action a)
        {
            DoItem item = new DoItem();
            item.type = 1;
            item.OnDo = a;
            item.dueTime = Time.time + s;
            items.Add(item);
        }
    }    
}
