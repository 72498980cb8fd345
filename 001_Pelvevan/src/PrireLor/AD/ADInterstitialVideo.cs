/*
 * Interstitial video whose close always reports success and then preloads again.
 */
namespace PrireLor.AD
{
    public abstract class ADInterstitialVideo : ADBase
    {
        protected override void OnClose()
        {
            base.OnClose();
            this.__SendResult(null);
        }
    }
}
