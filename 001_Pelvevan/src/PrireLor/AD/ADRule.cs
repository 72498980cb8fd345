/*
 * Groups several wrapped ads under one rule id with a shared load result, play state and cooldown.
 * Load asks every ad to load, and the first success becomes the ad that Play shows. Play then
 * refuses while an ad is playing, and until PlayDur seconds have passed since the last show. Init
 * attaches the ad callbacks and Clear detaches them; results are forwarded under the rule's Id.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
namespace PrireLor.AD
{
    public class ADRule
    {
        public Action<int, string> OnPlayResult;
        public Action<int, string> OnLoadResult;
        public ADCenter adcenter;
        public int Id;
        public List<ADOuterwear> Ads;
        public float PlayDur;
        /// <summary>
        /// realtimeSinceStartup value before which Play answers "ADRule In CD"; for example,
        /// PlayDur 30 and a show at 100 s mean no play before 130 s.
        /// </summary>
        private float nextPlayTime;
        private bool isPlaying;
        /// <summary>
        /// Starts true so that load callbacks arriving before the first Load call are ignored.
        /// </summary>
        private bool loaded=true;
        private int loadcount = 0;
        /// <summary>
        /// The ad chosen by the last Load; Play needs it to be set.
        /// </summary>
        private ADOuterwear cur;
        public void Init()
        {
            for (int i = 0; i < Ads.Count; i++)
            {
                ADOuterwear ado = Ads[i];
                // The lambdas capture the local ado of each iteration, so each callback reports
                // its own wrapper.
                ado.ADPlayer.OnLoadOverCall = (ad, error) =>
                {
                    this.OnLoadOverCall(ado, error);
                };
                ado.ADPlayer.OnResult = (e) =>
                {
                    this.OnResult(ado, e);
                };
            }
        }
        private void OnResult(ADOuterwear ado,string e)
        {
            // Only results for the current ad count, and wrappers are compared by config Id. A
            // result that arrives while the ad still reports IsPlaying, as native and banner ads
            // do on show, keeps the rule playing so that Close can close the ad later.
            if(cur!=null && cur.Id == ado.Id)
            {
                if (this.isPlaying)
                {
                    if (!cur.IsPlaying)
                    {
                        cur = null;
                        this.isPlaying = false;
                    }
                    if (this.OnPlayResult != null)
                    {
                        this.OnPlayResult(this.Id, e);
                    }
                }
                else
                {
                    cur = null;
                }
            }
        }
        private ADOuterwear GetCanUse()
        {
            for (int i = 0; i < Ads.Count; i++)
            {
                ADOuterwear ado = Ads[i];
                if (ado.CanPlay)
                {
                    return ado;
                }
            }
            return null;
        }
        private void OnLoadOverCall(ADOuterwear ado, string error)
        {
            // Once a load has resolved, later callbacks from the other ads are dropped until the
            // next Load.
            if (this.loaded) { return; }
            loadcount++;
            if (string.IsNullOrEmpty(error))
            {
                this.loaded = true;
                this.cur = ado;
                if (this.OnLoadResult != null)
                {
                    this.OnLoadResult(this.Id, error);
                }
                return;
            }
            // Failures are counted: with three ads, the first two failures return here and only
            // the third reports, with its own error. A success at any point reports at once.
            if (this.loadcount< this.Ads.Count){ return; }
            this.loaded = true;
            this.cur = null;
            if (this.OnLoadResult != null)
            {
                this.OnLoadResult(this.Id, error);
            }
        }
        public void Play()
        {
            if (this.isPlaying)
            {
                if (this.OnPlayResult != null)
                {
                    this.OnPlayResult(this.Id, "ADRule is playing");
                }
                return;
            }
            if (Time.realtimeSinceStartup < nextPlayTime)
            {
                if (this.OnPlayResult != null)
                {
                    this.OnPlayResult(this.Id, "ADRule In CD");
                }
                return;
            }
            if(cur!= null)
            {
                isPlaying = true;
                cur.Play();
                nextPlayTime = Time.realtimeSinceStartup + this.PlayDur;
            }
            else
            {
                if (this.OnPlayResult != null)
                {
                    this.OnPlayResult(this.Id, "ADRule no load");
                }
            }
        }
        public void Close()
        {
            if (this.cur != null)
            {
                this.cur.Close();
                this.cur = null;
                this.isPlaying = false;
            }
        }
        public void Load()
        {
            // Resets the selection, so the rule has no ad to play until one load succeeds.
            this.loaded = false;
            this.cur = null;
            this.loadcount = 0;
            // An ad that is already loaded calls back at once with no error, so Load can finish
            // inside this loop; an ad still loading gives no callback until its load ends.
            for (int i = 0; i < Ads.Count; i++)
            {
                Ads[i].ADPlayer.Load();
            }
        }
        public void Clear()
        {
            for (int i = 0; i < Ads.Count; i++)
            {
                ADOuterwear ado = Ads[i];
                // Detaching matters because the same ADBase can be attached to a new rule that
                // LoadCfg builds.
                ado.ADPlayer.OnLoadOverCall = null;
                ado.ADPlayer.OnResult = null;
            }
            this.Ads.Clear();
            this.isPlaying = false;
            this.loaded = true;
            this.loadcount = 0;
        }
    }
}
