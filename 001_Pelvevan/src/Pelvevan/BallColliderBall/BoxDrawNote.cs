/*
 * The free store box's note of today's draws: it shows how many of the daily free boxes have been
 * opened, and counts one more, with a bounce, when another is.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class BoxDrawNote : MonoBehaviour
    {
        [SerializeField] private Text noteText;
        [SerializeField] private int maxDrawNum = 10;

        private int drawNum;

        public void Init(int drawNum)
        {
            this.drawNum = drawNum;
            UpdateText();
        }

        public void PlayAnim()
        {
            drawNum++;
            UpdateText();
            Sequence sequence = DOTween.Sequence();
            sequence.Append(noteText.transform.DOScale(1.3f, 0.15f));
            sequence.Append(noteText.transform.DOScale(1f, 0.15f));
        }

        private void UpdateText()
        {
            noteText.text = $"{drawNum}/{maxDrawNum}";
        }
    }
}
