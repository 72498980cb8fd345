/*
 * Banner ad that refreshes while shown: the first update after a show starts a reload, and each
 * successful reload plays the new banner and schedules the next reload minSwithDur seconds later.
 * A show reports success through __SendResult unless isRefreshAD is set.
 */
using UnityEngine;

namespace PrireLor.AD
{
    public abstract class ADBanner : ADBase
    {
        public float minSwithDur = 10;

        private float swithTimer;

        private bool isRefreshAD;
        public override void __OnUpdate()
        {
            base.__OnUpdate();
            if (this.IsPlaying)
            {
                if (Time.realtimeSinceStartup > this.swithTimer)
                {
                    // MaxValue stops further reloads until this one succeeds.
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
            if (!this.isRefreshAD)
            {
                this.__SendResult(null);
            }
        }
        protected override void OnLoadOver(string error = null)
        {
            base.OnLoadOver(error);
            if (this.IsPlaying)
            {
                if (string.IsNullOrEmpty(error))
                {
                    this.swithTimer = Time.realtimeSinceStartup + this.minSwithDur;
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
