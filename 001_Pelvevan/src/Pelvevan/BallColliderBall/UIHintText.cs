/*
 * Short-lived top-layer text hint: Init picks the localized text matching the enum, plays the
 * shared hint animation from BallDotweenManage and destroys the whole object when it ends, so each
 * instance shows one message once.
 */
using DG.Tweening;
using GameToolkit.Localization;
using UnityEngine;
using PrireLor.UI;

namespace Pelvevan.BallColliderBall
{
    public class UIHintText : UIBase
    {
        [SerializeField] private LocalizedTextBehaviour localizedTextBehaviour;
        
        /// <summary>
        /// One localized text per HintTextEnum value, assigned in the inspector and chosen in Init.
        /// </summary>
        [SerializeField] private LocalizedText newWorkErrorLText, goldInsufficientLText, diamondInsufficientLText,
            fragmentsInsufficientLText, adIsntReadyYetLText, otherChestBoxIsUnlockingPleaseWaitLText,
            theTreasureChestHasReachedTheLimit, FreeTimesHaveBeenUsedUp;
        
        /// <summary>
        /// Each value is matched to one of the fields above, so a new value needs both a field and
        /// a case in Init.
        /// </summary>
        public enum HintTextEnum
        {
            NewWorkError,
            GoldInsufficient,
            DiamondInsufficient,
            FragmentsInsufficient,
            AdIsntReadyYet,
            OtherChestBoxIsUnlockingPleaseWait,
            TheTreasureChestHasReachedTheLimit,
            FreeTimesHaveBeenUsedUp
        }

        public override UIType UIType => UIType.TopUI;

        public void Init(HintTextEnum hintTextEnum)
        {
            // There is no default case, so a value without a case keeps whatever asset the
            // behaviour already holds, and the animation still plays.
            switch (hintTextEnum)
            {
                case HintTextEnum.NewWorkError:
                    localizedTextBehaviour.LocalizedAsset = newWorkErrorLText;
                    break;
                case HintTextEnum.GoldInsufficient:
                    localizedTextBehaviour.LocalizedAsset = goldInsufficientLText;
                    break;
                case HintTextEnum.DiamondInsufficient:
                    localizedTextBehaviour.LocalizedAsset = diamondInsufficientLText;
                    break;
                case HintTextEnum.FragmentsInsufficient:
                    localizedTextBehaviour.LocalizedAsset = fragmentsInsufficientLText;
                    break;
                case HintTextEnum.AdIsntReadyYet:
                    localizedTextBehaviour.LocalizedAsset = adIsntReadyYetLText;
                    break;
                case HintTextEnum.OtherChestBoxIsUnlockingPleaseWait:
                    localizedTextBehaviour.LocalizedAsset = otherChestBoxIsUnlockingPleaseWaitLText;
                    break;
                case HintTextEnum.TheTreasureChestHasReachedTheLimit:
                    localizedTextBehaviour.LocalizedAsset = theTreasureChestHasReachedTheLimit;
                    break;
                case HintTextEnum.FreeTimesHaveBeenUsedUp:
                    localizedTextBehaviour.LocalizedAsset = FreeTimesHaveBeenUsedUp;
                    break;
            }
            
            // The animation runs with 3 as its second argument; on completion the GameObject is
            // destroyed, so each instance can run Init only once.
            BallDotweenManage.PlayHintTextAnim(transform, 3f).OnComplete(() => Destroy(gameObject));
        }
    }
}
