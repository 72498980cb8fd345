/*
 * Rewarded video base: the subclass records through PlayResult whether the video was completed,
 * and closing reports success only if it was, otherwise "no play complete".
 */
namespace PrireLor.AD
{
    public abstract class ADRewardedVideo : ADBase
    {
        private bool _complete;
        protected void PlayResult(bool complete)
        {
            this._complete = complete;
        }
        protected override void OnClose()
        {
            if (!this.IsPlaying) { return; }
            base.OnClose();
            if (this._complete)
            {
                this.__SendResult(null);
            }
            else
            {
                this.__SendResult("no play complete");
            }
            this._complete = false;
        }
    }
}
