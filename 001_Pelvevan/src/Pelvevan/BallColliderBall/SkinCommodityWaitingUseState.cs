/*
 * Shows an owned item that is not currently in use; the marker is visible while the state is
 * active. Executing the state selects the item by switching to BeingUse, which also moves the
 * previous item out of use.
 */
namespace Pelvevan.BallColliderBall
{
    public class SkinCommodityWaitingUseState : FSMState
    {
        private SkinCommodity skinCommodity;

        public override object GetStateID()
        {
            return SkinCommodityTypeEnum.WaitingUse;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);

            skinCommodity = fsmBase.userData as SkinCommodity;
            skinCommodity.waitingUseObj.SetActive(true);
        }

        public override void OnExecute(FSMBase fsmBase)
        {
            base.OnExecute(fsmBase);
            fsmBase.SwitchState(SkinCommodityTypeEnum.BeingUse);
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);
            skinCommodity.waitingUseObj.SetActive(false);
        }
    }
}
