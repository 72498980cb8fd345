/*
 * Analytics event names used as constants; an event is sent under the member's name
 * (IcConst.ad_box.ToString() is "ad_box").
 */
namespace InformationCollection
{
    public enum IcConst
    {
        /// <summary>
        /// A rewarded ad watched to open the free box.
        /// </summary>
        ad_coin,
        /// <summary>
        /// A rewarded ad watched to open a box.
        /// </summary>
        ad_box,
    }
}
