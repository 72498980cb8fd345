/*
 * Opens and closes UI panels with a tween. After Awake, the opening tween chosen by
 * uiAnimatorTypeEnum plays on animValidObj. Close turns off child particle systems, plays the
 * matching reverse tween and calls UIBase.Close only when that tween completes. Subclasses
 * override animValidObj to animate a child instead of the whole panel, and uiAnimatorTypeEnum to
 * choose the slide or the grow.
 */
using UnityEngine;
using PrireLor.UI;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// 界面动画基类
    /// </summary>
    public class UIAnimatorBase : UIBase
    {
        /// <summary>
        /// 界面对象
        /// </summary>
        public virtual GameObject animValidObj => gameObject;

        /// <summary>
        /// 动画类型
        /// </summary>
        public virtual UiAnimatorTypeEnum uiAnimatorTypeEnum => UiAnimatorTypeEnum.LeftToRight;

        /// <summary>
        /// 界面动画类型
        /// </summary>
        public enum UiAnimatorTypeEnum
        {
            /// <summary>
            /// 左滑
            /// </summary>
            LeftToRight,
            /// <summary>
            /// 由小变大
            /// </summary>
            SmallToLarge,
        }

        public virtual void Awake()
        {
            // Invoke with a delay of 0 runs PlayAnim later rather than inside Awake. Invoke finds
            // the private method by name and discards the returned sequence.
            Invoke("PlayAnim", 0);
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        /// <returns></returns>
        private DG.Tweening.Sequence PlayAnim()
        {
            switch (uiAnimatorTypeEnum)
            {
                case UiAnimatorTypeEnum.LeftToRight:
                    return animValidObj.PlayForwardUiLeftToRightAnim();
                case UiAnimatorTypeEnum.SmallToLarge:
                    return animValidObj.PlayForwardUiSmallToLargeAnim();
            }
            // Only an enum value outside the two cases gets null, which means no opening
            // animation.
            return null;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public new void Close()
        {
            // The new modifier hides UIBase.Close, so a call through a UIBase reference closes the
            // panel without the animation.
            CloseAnim().OnComplete(base.Close);
        }

        private DG.Tweening.Sequence CloseAnim()
        {
            // Particle systems are switched off at once, before the closing tween starts.
            ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystems[i].gameObject.SetActive(false);
            }
            switch (uiAnimatorTypeEnum)
            {
                case UiAnimatorTypeEnum.LeftToRight:
                    return animValidObj.PlayBackwardsUiLeftToRightAnim();
                case UiAnimatorTypeEnum.SmallToLarge:
                    return animValidObj.PlayBackwardsUiSmallToLargeAnim();
            }
            return null;
        }
    }
}
