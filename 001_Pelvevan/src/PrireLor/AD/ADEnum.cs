/*
 * Enums for ad format and ad provider; ADType.None is zero, so it is the default for unset values.
 */
namespace PrireLor.AD
{
    /// <summary>
    /// AD类型
    /// </summary>
    public enum ADType
    {
        None = 0,
        RewardedVideo,
        InterstitialVideo,
        Interstitial,
        Native,
        Banner,
    }

    public enum ADMgrType
    {
        ADMOB,
        AudienceNetwork,
        Mintegral,
        Union,
        SuperDream,
    }
}
