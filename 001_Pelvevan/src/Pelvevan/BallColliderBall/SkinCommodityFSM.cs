using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    //用于皮肤商品
    public class SkinCommodityFSM : FSMBase
    {
    }
}
