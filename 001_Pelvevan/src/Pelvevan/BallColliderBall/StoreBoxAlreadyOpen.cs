/*
 * On entry, opens the reward panel for the box's type. When the panel closes, the machine returns
 * to the box's initial status, so the box can be opened again.
 */
namespace Pelvevan.BallColliderBall
{
    public class StoreBoxAlreadyOpen : BoxAlreadyOpen
    {
        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            var uiOpenBoxMgr = singleBox.ballGameManage.CreateUIPanel<UIOpenBoxMgr>(
                BallConst.UIOpenBoxMgr, true);
            uiOpenBoxMgr.Init(singleBox.boxInitTypeEnum);
            uiOpenBoxMgr.OnCloseCall = () =>
            {
                fsmBase.SwitchState(singleBox.boxInitCurrentStatusEnum);
            };
            if (singleBox.boxInitTypeEnum == BoxData.BoxTypeEnum.Free)
            {
                // Free boxes also refresh the saved free-box time.
                singleBox.playerPrefsManage.UpdateFreeBoxGetTime();
            }
        }
    }
}
