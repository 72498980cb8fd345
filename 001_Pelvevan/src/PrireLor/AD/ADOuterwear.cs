/*
 * Wraps one ADBase for ADCenter and ADRule: it carries the config Id that rules reference, links
 * back to the center and the owning manager, and forwards state queries and Play to the ad.
 * LoadCfg picks the subclass by ad type. Only native and banner wrappers override Close, so
 * closing any other type through a rule changes only the rule's own state.
 */
namespace PrireLor.AD
{
    public abstract class ADOuterwear
    {
        /// <summary>
        /// The config ADStruct.Id; LoadCfg sets it to -1 while reconciling, and wrappers still at
        /// -1 afterwards are unloaded.
        /// </summary>
        public int Id;
        /// <summary>
        /// ad
        /// </summary>
        public string ADId
        {
            get { return ADPlayer.Id; }
        }
        public ADCenter adcenter;
        public ADMgr admgr;
        public ADBase ADPlayer;
        public ADType ADType
        {
            get { return admgr.GetADType(ADPlayer.Id); }
        }

        public bool IsPlaying
        {
            get { return ADPlayer.IsPlaying; }
        }

        public virtual void Init(ADBase ad)
        {
            this.ADPlayer = ad;
        }

        public virtual void Play()
        {
            ADPlayer.Play();
        }
        public virtual void Close()
        {
        }
        public virtual void OnUnload()
        {
            ADPlayer.Unload();
        }
        public bool CanPlay
        {
            get { return ADPlayer.CanPlay; }
        }
    }

    public class ADOuterwear_RewardedVideo : ADOuterwear
    {
        
    }

    public class ADOuterwear_InterstitialVideo : ADOuterwear
    {

    }

    public class ADOuterwear_Interstitial : ADOuterwear
    {

    }
    public class ADOuterwear_Native : ADOuterwear
    {
        public override void Play()
        {
            var nativead = this.ADPlayer as ADNative;
            // The native ad is placed under the center's Data_Transform each time it plays.
            nativead.windowParent = adcenter.Data_Transform;
            nativead.Play();
        }
        public override void Close()
        {
            var nativead = this.ADPlayer as ADNative;
            nativead.Close();
        }
    }
    public class ADOuterwear_Banner : ADOuterwear
    {
        public override void Play()
        {
            var bannerAd = this.ADPlayer as ADBanner;
            bannerAd.Play();
        }
        public override void Close()
        {
            var bannerAd = this.ADPlayer as ADBanner;
            bannerAd.Close();
        }
    }
}
