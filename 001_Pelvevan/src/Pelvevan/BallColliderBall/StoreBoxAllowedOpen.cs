/*
 * Opening has no cost here: the first execute moves the box straight to the already-open state.
 */
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class StoreBoxAllowedOpen : BoxAllowedOpen
    {
        public override void OnExecute(FSMBase fsmBase)
        {
            base.OnExecute(fsmBase);
            singleBox.fsmBase.SwitchState(BoxData.BoxCurrentStatusEnum.AlreadyOpen);
        }
    }
}
