/*
 * Keeps UI objects pinned over world objects: each Item maps a target's position through its
 * camera with World2ScreenPos, then maps that point back through the follow camera with
 * Screen2WorldPos to place the follow transform. Items live in a dictionary keyed by string. Add,
 * Remove, SetTarget and Clear edit that dictionary, and Update walks it to reposition every item.
 */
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

            /// <summary>
            /// The z that World2ScreenPos gives for follow's starting position is captured once
            /// here. The follow object keeps that z, and only its x and y track the target.
            /// </summary>
            public float followZ;

            public Item(Camera targetCamera, Transform target, Camera followCamera, Transform follow, string key)
            {
                this.key = key;
                this.targetCamera = targetCamera;
                this.target = target;
                this.followCamera = followCamera;
                this.follow = follow;

                this.followZ = Common.GTransform.World2ScreenPos(follow.position, followCamera).z;
            }

            public void Update()
            {
                // An item with any destroyed or unset reference is skipped, not removed, so it
                // moves again if SetTarget later supplies a new target.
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

        public void Add(string key, Camera targetCamera, Transform target, Camera followCamera, Transform follow)
        {
            // A second Add with an existing key is ignored, so the first item's cameras and
            // transforms stay in place.
            if (itemDic.ContainsKey(key)) return;

            itemDic[key] = new Item(targetCamera, target, followCamera, follow, key);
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
