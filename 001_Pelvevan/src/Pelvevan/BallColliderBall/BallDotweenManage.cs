/*
 * Provides DOTween animations as extension methods on transforms, UI elements, materials and text.
 * They cover pop-in scale effects, floating hint text, currency icons flying to a counter, and
 * panels sliding or zooming in and out. Most methods build a Sequence and return it so the caller
 * can chain or await it. The currency animations also play a sound and pulse the counter through
 * the shared game manager, which is looked up each time it is used.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
    public static class BallDotweenManage
    {
        private static BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        /// <summary>
        /// 物体增长动画
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="targetScale"></param>
        /// <returns></returns>
        public static Sequence PlayExpandAnim(this Transform transform, Vector3 targetScale)
        {
            // Finishes any tweens already running on the transform, so the new sequence starts
            // from their end state instead of fighting them.
            transform.DOComplete();
            var sq = DOTween.Sequence();
            // Overshoots to 130% of the target in 0.12 s, then settles to the target in 0.07 s.
            // For example, a target of (2,2,2) peaks at (2.6,2.6,2.6).
            var largeScale1 = targetScale * 1.3f;
            var targetScale2 = targetScale;

            sq.Append(transform.DOScale(largeScale1, 0.12f));
            sq.Append(transform.DOScale(targetScale2, 0.07f));
            return sq;
        }

        /// <summary>
        /// 物体缩小动画
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="targetScale"></param>
        /// <returns></returns>
        public static Sequence PlayerShrinkAnim(this Transform transform, Vector3 targetScale)
        {
            transform.DOComplete();
            var sq = DOTween.Sequence();
            // Dips to 80% of the target in 0.08 s, then returns to the target in 0.05 s.
            var smallScale1 = targetScale * 0.8f;
            var targetScale2 = targetScale;
            sq.Append(transform.DOScale(smallScale1, 0.08f));
            sq.Append(transform.DOScale(targetScale2, 0.05f));
            return sq;
        }

        /// <summary>
        /// UI文本上升动画
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static Sequence PlayHintTextAnim(this Transform transform, float time)
        {
            var sq = DOTween.Sequence();
            RectTransform rectTransform = transform.GetComponent<RectTransform>();
            var startPos = rectTransform.anchoredPosition;
            // The text first jumps 50 units up, then rises another 100 over the given time. The
            // fade runs as a separate tween outside the returned sequence.
            startPos.y += 50;
            rectTransform.anchoredPosition = startPos;
            var targetY = rectTransform.anchoredPosition.y + 100;
            sq.Append(rectTransform.DOAnchorPosY(targetY, time));
            transform.GetComponent<Text>().DOFade(0, time);
            return sq;
        }

        /// <summary>
        /// UI添加金币动画
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="targetPoss"></param>
        /// <param name="targetTran"></param>
        /// <param name="currencyTypeEnum"></param>
        /// <returns></returns>
        public static Sequence PlayUIAddCurrencyAnim(this Transform transform, List<Vector3> targetPoss, Transform targetTran, CurrencyTypeEnum currencyTypeEnum)
        {
            // Each child with an Animator flies first to targetPoss[i], so targetPoss needs at
            // least one entry per such child. It then flies to targetTran over a random 0.1 to 0.7
            // s.
            Vector3 aTargetPosition = targetTran.position;
            var Animators = transform.GetComponentsInChildren<Animator>();
            Sequence resSq = null;
            float maxTime = 0;
            for (int i = 0; i < Animators.Length; i++)
            {
                var aTransform = Animators[i].transform;
                var flyDuration = UnityEngine.Random.Range(0.1f, 0.7f);
                // The shrink starts at 0.35 + flyDuration, which is 0.05 s before that icon
                // arrives at 0.4 + flyDuration. For example, a flyDuration of 0.5 means arrival at
                // 0.9 s and a shrink from 0.85 to 1.05 s.
                var tweener = aTransform.DOScale(0, 0.2f);
                tweener.SetDelay(0.35f + flyDuration);

                Sequence sequence = DOTween.Sequence();
                sequence.Append(aTransform.DOMove(targetPoss[i], 0.4f));
                sequence.Append(aTransform.DOMove(aTargetPosition, flyDuration));
                // Every arriving icon plays a sound and pulses the counter, not just the last one.
                sequence.OnComplete(() =>
                {
                    PlayUICurrencyScaleAnim(targetTran, currencyTypeEnum);
                });
                // Keeps the sequence with the longest flight, which finishes last; the result is
                // null when there are no Animator children.
                if (flyDuration > maxTime)
                {
                    maxTime = flyDuration;
                    resSq = sequence;
                }
            }
            return resSq;
        }

        private static void PlayUICurrencyScaleAnim(Transform goldTran, CurrencyTypeEnum currencyTypeEnum)
        {
            // Gold plays the gold sound; any other currency type plays the diamond sound.
            var tag = currencyTypeEnum == CurrencyTypeEnum.Gold ? BallAudioSourceManage.AudioTypeEnum.UIGold : BallAudioSourceManage.AudioTypeEnum.UIDiamond;
            ballGameManage.audioSourceManage.PlayAudio(tag);
            var targetTran = goldTran.transform;
            targetTran.DOComplete();
            var smallScale = 0.7f;
            var bigScale = 1f;
            Sequence sequence = DOTween.Sequence();
            // Sets an absolute uniform scale of 0.7 and then 1, so the counter ends at scale 1
            // whatever its scale was before.
            sequence.Append(targetTran.DOScale(smallScale, 0.03f));
            sequence.Append(targetTran.DOScale(bigScale, 0.01f));
        }

        /// <summary>
        /// 大厅添加金币动画
        /// </summary>
        /// <param name="BornPos"></param>
        public static void PlayHallAddGoldAnim(Vector3 BornPos)
        {
            GameObject targetObj = ballGameManage.uiBallHall.goldImageObj;
            CenterUIAddCurrencyAnim(BornPos, targetObj, CurrencyTypeEnum.Gold);
        }

        /// <summary>
        /// 大厅添加钻石动画
        /// </summary>
        /// <param name="BornPos"></param>
        public static void PlayHallAddDiamondAnim(Vector3 BornPos)
        {
            GameObject targetObj = ballGameManage.uiBallHall.diamondImageObj;
            CenterUIAddCurrencyAnim(BornPos, targetObj, CurrencyTypeEnum.Diamond);
        }

        private static void CenterUIAddCurrencyAnim(Vector3 BornPos, GameObject targetObj, CurrencyTypeEnum currencyTypeEnum)
        {
            // The effect object is created with a null parent, placed at BornPos, and handed the
            // counter icon it should fly towards.
            GameObject effectObj = FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage.CreateGameObj(BallConst.UIAddCurrencyAnim, null);
            effectObj.transform.position = BornPos;
            effectObj.GetComponent<UIAddCurrencyAnim>().Init(effectObj.transform, targetObj, currencyTypeEnum);
        }

        /// <summary>
        /// 界面从左到右滚动动画(前进)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Sequence PlayForwardUiLeftToRightAnim(this GameObject obj)
        {
            Sequence sequence = DOTween.Sequence();
            RectTransform rect = obj.GetComponent<RectTransform>();            
            // Starts one screen width to the left and slides to the anchor in 0.3 s.
            rect.anchoredPosition = new Vector2(-Screen.width, 0);
            sequence.Append(rect.DOAnchorPos(Vector2.zero, 0.3f));
            return sequence;
        }

        /// <summary>
        /// 界面从左到右滚动动画(后退)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Sequence PlayBackwardsUiLeftToRightAnim(this GameObject obj)
        {
            Sequence sequence = DOTween.Sequence();
            RectTransform rect = obj.GetComponent<RectTransform>();
            // Snaps to the anchor first, then slides one screen width to the left in 0.3 s.
            rect.anchoredPosition = Vector2.zero;
            sequence.Append(rect.DOAnchorPos(new Vector2(-Screen.width, 0), 0.3f));
            return sequence;
        }

        /// <summary>
        /// 界面从小到大动画(前进)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Sequence PlayForwardUiSmallToLargeAnim(this GameObject obj)
        {
            Sequence sequence = DOTween.Sequence();

            // Grows from zero to 120% in 0.15 s, then settles at full size in 0.06 s.
            obj.transform.localScale = Vector3.zero;

            sequence.Append(obj.transform.DOScale(1.2f, 0.15f));
            sequence.Append(obj.transform.DOScale(1f, 0.06f));

            return sequence;
        }

        /// <summary>
        /// 界面从小到大动画(后退)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Sequence PlayBackwardsUiSmallToLargeAnim(this GameObject obj)
        {
            Sequence sequence = DOTween.Sequence();

            // Starts from full size, swells to 120% in 0.06 s, then collapses to zero in 0.15 s.
            obj.transform.localScale = Vector3.one;
            sequence.Append(obj.transform.DOScale(1.2f, 0.06f));
            sequence.Append(obj.transform.DOScale(0f, 0.15f));

            return sequence;
        }

        /// <summary>
        /// 播放材质偏离动画
        /// </summary>
        /// <param name="material"></param>
        /// <param name="duration"></param>
        public static void PlayMaterialTextureOffset(this Material material, float duration = 1f)
        {
            // Moves the offset to (100,100) over 10000 × duration seconds and loops forever. With
            // the default duration of 1, that is a drift of 0.01 units per second on each axis.
            material.DOOffset(new Vector2(100, 100), 10000 * duration).SetLoops(-1);
        }

        /// <summary>
        /// 文本示数滚动
        /// </summary>
        /// <param name="text"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <param name="duration"></param>
        /// <returns></returns>
        public static Sequence DigitalScroll(this Text text, float startValue, float endValue, float duration)
        {
            var sequence = DOTween.Sequence();
            sequence.Append(DOTween.To(value =>
            {
                // Rounds down before display, so counting from 0 to 10 shows 0 through 9 and
                // reaches 10 only at the very end.
                double v = System.Math.Floor(value);
                text.text = v.ToString();
            }, startValue, endValue, duration));
            return sequence;
        }
    }
}
