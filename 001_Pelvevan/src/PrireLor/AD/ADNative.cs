/*
 * Native ad that keeps refreshing while shown: every minSwithDur seconds it loads a new ad and
 * plays it in place, and each show reports success. swithTimer starts at 0, so the first update
 * after a show starts a reload at once; if a reload succeeds at 40 s, the next one starts after 50
 * s.
 */
using UnityEngine;

namespace PrireLor.AD
{
    public abstract class ADNative : ADBase
    {
        public Transform windowParent;

        private float swithTimer;
        protected float minSwithDur = 10;

        public override void __OnUpdate()
        {
            base.__OnUpdate();
            if (this.IsPlaying)
            {
                if (Time.realtimeSinceStartup > this.swithTimer)
                {
                    // MaxValue ensures only one reload starts until that reload ends.
                    this.swithTimer = float.MaxValue;
                    this.Load();
                }
            }
        }
        public void Close()
        {
            this.OnClose();
        }
        protected override void OnShow()
        {
            base.OnShow();
            this.__SendResult(null);
        }
        protected override void OnLoadOver(string error)
        {
            base.OnLoadOver(error);
            if (this.IsPlaying)
            {
                this.swithTimer = Time.realtimeSinceStartup + this.minSwithDur;
                if (string.IsNullOrEmpty(error))
                {
                    this.RefreshAD();
                }
            }
        }
        protected virtual void RefreshAD()
        {            
            this.Play();
        }
    }
}
