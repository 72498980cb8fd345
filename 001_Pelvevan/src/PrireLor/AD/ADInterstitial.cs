/*
 * Interstitial whose close always reports success and then preloads the next ad.
 */
namespace PrireLor.AD
{
    public abstract class ADInterstitial : ADBase
    {
        protected override void OnClose()
        {
            base.OnClose();            
            this.__SendResult(null);
        }
    }
}
