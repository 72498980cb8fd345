/*
 * Moves an object up by y and back down forever, with curves, durations and pauses chosen at
 * random once in Start.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Pelvevan.BallColliderBall{
    /// <summary> 上升道具 </summary>
    public class UpwardProp : MonoBehaviour
    {
        public float y = 10;              //  上升高度
        private Vector3 initialPos;

        private void Start()
        {
            initialPos = transform.position;
            Vector3 targetPos1 = transform.position;
            targetPos1.y += y;

            // Keeps only Ease values lying between Linear and InOutBounce in enum order, so both
            // moves use a standard named curve.
            Ease[] allValues = Array.FindAll(Enum.GetValues(typeof(Ease)) as Ease[], e => e >= Ease.Linear && e <= Ease.InOutBounce);      //  所有的缓动曲线数据
            
            // Rise time can be 0, making the climb instant after its delay, while fall time is 1
            // to 3 seconds. All these values stay fixed for every loop.
            float duration1 = Random.Range(0, 2f);      //  上升时间
            Ease ease1 = allValues[UnityEngine.Random.Range(0,allValues.Length)];        //  上升曲线
            float delay1 = Random.Range(0, 3f);         //  上升保持时间
            
            float duration2 = Random.Range(1, 3f);      //  下降时间
            Ease ease2 = allValues[UnityEngine.Random.Range(0,allValues.Length)];        //  下降曲线
            float delay2 = Random.Range(0, 3f);         //  下降保持时间
            
            Sequence sequence = DOTween.Sequence();
            // The true argument snaps positions to whole numbers, and SetLoops(-1) repeats the
            // sequence without end.
            sequence.Append(transform.DOMove(targetPos1, duration1, true).SetEase(ease1).SetDelay(delay1));        //  上升
            sequence.Append(transform.DOMove(initialPos, duration2, true).SetEase(ease2).SetDelay(delay2));        //  下降
            sequence.SetLoops(-1);
        }
    }
}
