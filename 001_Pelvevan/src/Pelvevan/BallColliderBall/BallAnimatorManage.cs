/*
 * Plays a character's animator states by name, and picks a hit reaction from the collision angle
 * and the side the collision came from.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class BallAnimatorManage : MonoBehaviour
    {
        /// <summary>
        /// Maps each AnimatorEnum value to its own name, which is also the name of the animator
        /// state.
        /// </summary>
        public Dictionary<AnimatorEnum, string> animHashDict = new Dictionary<AnimatorEnum, string>();

        /// <summary>
        /// Must run before PlayAnim, and only once, because Dictionary.Add throws on a duplicate
        /// key.
        /// </summary>
        public void Init()
        {
            foreach (AnimatorEnum animTypeEnum in System.Enum.GetValues(typeof(AnimatorEnum)))
            {
                animHashDict.Add(animTypeEnum, animTypeEnum.ToString());
            }
        }

        public void PlayAnim(Animator animator, AnimatorEnum animatorEnum)
        {
            var stateNam = animHashDict[animatorEnum];
            animator.Play(stateNam);
        }

        public void PlayHitAnim(Animator personAnimator, Vector3 clnPos, float clnAngle)
        {
            // Compares only world x, so a collision with a larger x than this object counts as
            // coming from the right.
            bool isRight = clnPos.x > transform.position.x ? true : false;
            // The ranges are half-open: [0,20) plays front, [20,90) plays a side hit, and [90,180)
            // plays behind. A negative angle, or 180 and above, plays nothing.
            if (Between(clnAngle, 0, 20))
            {
                PlayAnim(personAnimator, AnimatorEnum.Hit_Front);
                return;
            }
            if (Between(clnAngle, 20, 90))
            {
                AnimatorEnum animatorEnum = isRight == true ? AnimatorEnum.Hit_Right : AnimatorEnum.Hit_Left;
                PlayAnim(personAnimator, animatorEnum);
                return;
            }
            if (Between(clnAngle, 90, 180))
            {
                PlayAnim(personAnimator, AnimatorEnum.Hit_Behind);
                return;
            }
        }

        private bool Between(float num, float min, float max)
        {
            return num >= min && num < max;
        }
    }
}
