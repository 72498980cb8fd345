/*
 * Banner ad that refreshes while shown: the first update after a show starts a reload, and each
 * successful reload plays the new banner; each reload that ends schedules the next one minSwithDur
 * seconds later. A show reports success through __SendResult unless it is a refresh (isRefreshAD).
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
                    // MaxValue stops further reloads until this one ends.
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
                this.swithTimer = Time.realtimeSinceStartup + this.minSwithDur;
                if (string.IsNullOrEmpty(error))
                {
                    this.RefreshAD();
                }
            }
        }
        protected virtual void RefreshAD()
        {
            this.isRefreshAD = true;
            this.Play();
            this.isRefreshAD = false;
        }
    }
}
