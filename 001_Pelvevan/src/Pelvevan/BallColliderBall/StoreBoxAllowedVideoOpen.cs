/*
 * Lets a store box open after a rewarded ad, capped at 10 opens per day. Entry preloads the ad,
 * and execute checks the cap and whether the ad is ready before playing it. The ad callback opens
 * the box and raises the ad and free-open counters.
 */
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class StoreBoxAllowedVideoOpen : BoxAllowedVideoOpen
    {
        public SingleStoreBox singleStoreBox;
        private AdManage adManage => singleBox.ballGameManage.adManage;
        public override void OnEnter(FSMBase fsmBase)
        {
            // Base entry sets singleBox, which adManage reads, so it has to run first.
            base.OnEnter(fsmBase);
            singleStoreBox = fsmBase.userData as SingleStoreBox;
            adManage.Load(AdManage.AdTypeEnum.BoxStore);
        }

        public override void OnExecute(FSMBase fsmBase)
        {
            base.OnExecute(fsmBase);
            if (singleBox.ballGameManage.playerPrefsManage.dailyOpenFreeBoxNumber >= 10)
            {
                singleBox.ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.FreeTimesHaveBeenUsedUp);
                return;
            }

            if (adManage.IsRewardedLoaded)
            {
                // Assigns the ad manager's single callback slot, replacing any callback set
                // before.
                adManage.RewardedResult = RewardedResult;
                adManage.Play(AdManage.AdTypeEnum.BoxStore);
            }
            else
            {
                singleBox.ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.AdIsntReadyYet);
            }
        }


        private void RewardedResult(bool isNoError) 
        {
            if (!isNoError) return;
            // Switching first opens the reward panel, and the counters rise afterwards. A count of
            // 9 becomes 10, which blocks the next try.
            singleBox.fsmBase.SwitchState(BoxData.BoxCurrentStatusEnum.AlreadyOpen);
            singleBox.playerPrefsManage.allWatchAdNum++;
            singleBox.playerPrefsManage.dailyWatchAdNumber++;
            singleBox.playerPrefsManage.dailyOpenFreeBoxNumber++;
            singleStoreBox.boxDrawNote.PlayAnim();
        }
    }
}
