/*
 * Drives a single currency pickup object: Init records its spawn position and proportion entry and
 * scales it, and each Play method finishes any running tween sequence, attaches a trail effect and
 * animates the object to a destination. When asked, a finished animation chains into a
 * rise-and-bounce that hides the object and restores its scale, so the same object can be played
 * again. Only one sequence and one trail are held at a time.
 */
using UnityEngine;
using DG.Tweening;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
    public class SingleMapCurrency : MonoBehaviour
    {
        private Vector3 bornPos;
        [System.NonSerialized]
        public CurrencyProportionInfo CurrencyProportionInfo;
        /// <summary>
        /// Resolved through the global data center on every access rather than cached.
        /// </summary>
        private BallGameManage ballGameManage
        {
            get
            {
                return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
            }
        }
        private Sequence sequence;
        private GameObject trailObj;

        public void Init(CurrencyProportionInfo currencyProportionInfo, Vector3 bornPos)
        {
            this.bornPos = bornPos;
            this.CurrencyProportionInfo = currencyProportionInfo;

            //进行数据的初始化
            UpdateLocalScale();
        }

        private void UpdateLocalScale()
        {
            transform.localScale = CurrencyProportionInfo.currencyScale * Vector3.one;
        }

        public void PlayCurrencyMoveBornPosAnim(float duration, bool isPlaySceneGoldMoveUpAnim, float moveDuration = 0)
        {
            CompletePreviousSequence();


            UpdateLocalScale();
            //捡到金币时候的拖尾
            CreateTrail(BallConst.EffectGoldTw);
            gameObject.SetActive(true);

            sequence = DOTween.Sequence();
            //最开始的点
            sequence.Append(transform.DOMove(bornPos, duration).SetEase(Ease.InOutBack));
            // The rise is chained only after the move finishes and uses the caller's moveDuration;
            // with the default 0 it jumps up and hides at once.
            sequence.OnComplete(() => 
            {
                if (isPlaySceneGoldMoveUpAnim)
                {
                    PlaySceneCurrencyMoveUpAnim(moveDuration);
                }
            });
        }

        //直线移动，然后消失
        public void PlayCurrencyMoveLocalZeroAnim(float duration, bool isPlaySceneGoldMoveUpAnim, float moveDuration = 0)
        {
            CompletePreviousSequence();

            //捡到金币时候的拖尾
            CreateTrail(BallConst.EffectGoldTw_PT);
            gameObject.SetActive(true);

            sequence = DOTween.Sequence();
            //最开始的点
            sequence.Append(transform.DOLocalMove(Vector3.zero, duration).SetEase(Ease.InQuad));
            sequence.OnComplete(() =>
            {
                if (isPlaySceneGoldMoveUpAnim)
                {
                    PlaySceneCurrencyMoveUpAnim(moveDuration);
                }
            });
        }

        /// <summary>
        /// 游戏结束的时候的时候播动画
        /// </summary>
        public void PlayGameOverCurrencyAnim(Vector3 targetPos, float duration, bool isPlaySceneGoldMoveUpAnim, float moveDuration = 0, bool isCreateTrail = true)
        {
            CompletePreviousSequence();

            gameObject.SetActive(true);

            // The if covers only the CreateTrail call; the path array on the same line is declared
            // either way.
            if (isCreateTrail)
            //捡到金币时候的拖尾
            CreateTrail(BallConst.EffectGoldTw_WM); Vector3[] path = new Vector3[3];

            //第一个位置
            var firstPos = transform.position;
            // Path points are taken from the position at call time, before the 0.8-second lift
            // runs, so the curve starts where the lift ends, 3 units up.
            firstPos.y += 3;


            //创建动画
            sequence = DOTween.Sequence();
            sequence.Append(transform.DOMove(firstPos, 0.8f));
            path[0] = firstPos;

            // Control point 70% of the way from the lifted point to the target, then raised 4
            // units so the Catmull-Rom curve arcs: from (0,3,0) to target (10,0,0) it is
            // (7,0.9,0), then (7,4.9,0).
            var secondPos = GetBetweenPoint(firstPos, targetPos, 0.7f);
            secondPos.y += 4;
            path[1] = secondPos;

            path[2] = targetPos;
            //最开始的点
            sequence.Append(transform.DOPath(path, duration, PathType.CatmullRom).SetEase(Ease.InQuad));
            sequence.OnComplete(() =>
            {
                if (isPlaySceneGoldMoveUpAnim)
                {
                    PlaySceneCurrencyMoveUpAnim(moveDuration);
                }
            });

            Vector3 GetBetweenPoint(Vector3 start, Vector3 end, float percent)
            {
                var dir = (end - start).normalized;
                var dis = Vector3.Distance(start, end);
                var ret = dir * (dis * percent) + start;
                return ret;
            }
        }

        /// <summary>
        /// Completing instead of killing leaves the object at the previous animation's end
        /// position before the new tween starts from there; a rise that the completion chains is
        /// completed too, so that no rise is left running beside the new sequence.
        /// </summary>
        private void CompletePreviousSequence()
        {
            if (sequence != null) sequence.Complete();
            if (sequence != null) sequence.Complete();
        }

        /// <summary>
        /// Lifts 5 units with a bounce, then deactivates the object and resets its scale to the
        /// proportion entry's value.
        /// </summary>
        private void PlaySceneCurrencyMoveUpAnim(float moveDuration)
        {
            if (sequence != null) sequence.Complete();

            sequence = DOTween.Sequence();
            //最开始的点
            sequence.Append(transform.DOMoveY(transform.position.y + 5, moveDuration).SetEase(Ease.OutBounce));
            sequence.OnComplete(() =>
            {
                gameObject.SetActive(false);
                transform.localScale = CurrencyProportionInfo.currencyScale * Vector3.one;
            });
        }

        /// <summary>
        /// One trail per coin: the previous one is destroyed, and the new one is created from the
        /// given asset path and parented at the coin's origin so it follows the coin.
        /// </summary>
        private void CreateTrail(string path)
        {
            if (trailObj != null) Destroy(trailObj);

            //捡到金币时候的拖尾
            var trail = ballGameManage.CreateGameObj(path, null);
            trail.transform.SetParent(transform);
            trail.transform.localPosition = Vector3.zero;

            trailObj = trail;
        }
    }
}
