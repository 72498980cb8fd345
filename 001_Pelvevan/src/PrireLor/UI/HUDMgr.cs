using UnityEngine;
using System.Collections.Generic;

namespace PrireLor.UI
{
    public class HUDMgr : Common.MonoSingletion<HUDMgr>
    {
        public class Item
        {
            public string key;

            public Camera targetCamera;
            public Transform target;
            public Camera followCamera;
            public Transform follow;

            public float followZ;

            public Item(Camera tc, Transform tt, Camera fc, Transform ft, string key)
            {
                this.key = key;
                this.targetCamera = tc;
                this.target = tt;
                this.followCamera = fc;
                this.follow = ft;

                this.followZ = Common.GTransform.World2ScreenPos(ft.position, fc).z;
            }

            public void Update()
            {
                if (this.targetCamera == null || this.target == null || this.followCamera == null || this.follow == null) return;
                var pos = Common.GTransform.World2ScreenPos(this.target.position, this.targetCamera);
                pos.z = followZ;
                this.follow.position = Common.GTransform.Screen2WorldPos(pos, this.followCamera);
            }
        }

        Dictionary<string, Item> itemDic = new Dictionary<string, Item>();

        void Update()
        {
            var it = itemDic.GetEnumerator();
            while (it.MoveNext())
            {
                it.Current.Value.Update();
            }
        }

        public void Add(string key, Camera tc, Transform tt, Camera fc, Transform ft)
        {
            if (itemDic.ContainsKey(key)) return;

            itemDic[key] = new Item(tc, tt, fc, ft, key);
        }

        public void Remove(string key)
        {
            if (itemDic.ContainsKey(key))
            {
                itemDic.Remove(key);
            }
        }

        public void SetTarget(string key, Transform target)
        {
            if (itemDic.ContainsKey(key))
            {
                itemDic[key].target = target;
            }
        }

        public void Clear()
        {
            itemDic.Clear();
        }

    }
}
