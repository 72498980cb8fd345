/*
 * Ad placements named by the game's callers: each is the ADCenter rule it plays, handed to
 * AdManage.Load/Play as an int.
 */
using PrireLor.AD;

namespace Pelvevan.BallColliderBall
{
    public static class ADS
    {
        public static class AdTypeEnum
        {
            /// <summary> 激励视频 </summary>
            public const int RV = (int)ADCenter.enAdType.Rewarded;
        }
    }

    public static class AdsTypes
    {
        /// <summary> 激励视频 </summary>
        public const int Video_Incentives_3 = (int)ADCenter.enAdType.Rewarded;
    }
}
