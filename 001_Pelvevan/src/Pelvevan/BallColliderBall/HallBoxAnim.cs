/*
 * Plays a one-off award chest animation in the hall. The chest's sprites come from the box type
 * held by the game manager; the chest pops in at its anchor, flies to a target position and then
 * destroys itself. Play reads hallAwardAnimBoxTypeEnum through InitImage and then clears it, so
 * the caller must set that field before each call.
 */
using System;
using DG.Tweening;
using Pelvevan;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Pelvevan.BallColliderBall
{
    public class HallBoxAnim : MonoBehaviour
    {
        [SerializeField] private Image boxBottomImage;
        [SerializeField] private Image boxCloseHeadImage;
        
        [SerializeField] private GameObject fx_BaoXiangCX;
        [SerializeField] private GameObject fx_BaoXiangTW;

        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        public Sequence Play(Vector3 targetPos)
        {
            InitImage();
            ballGameManage.hallAwardAnimBoxTypeEnum = null;
            var sequence = DOTween.Sequence();
            var rectTramsform = transform.GetComponent<RectTransform>();
            // Reset to the anchor point and zero scale so every play starts from the same pose,
            // whatever state the object was left in.
            rectTramsform.anchoredPosition = Vector2.zero;
            transform.localScale = Vector3.zero;

            sequence.Append(transform.DOScale(1.3f, 0.4f).OnPlay(() =>
            {
                fx_BaoXiangCX.gameObject.SetActive(true);
            }));
            sequence.Append(transform.DOScale(0.4f, 0.3f).OnPlay(() =>
            {
                fx_BaoXiangTW.gameObject.SetActive(true);
            }));

            // DOMove works in world space, so targetPos is a world position; the three steps
            // together last 1.3 seconds.
            sequence.Append(transform.DOMove(targetPos, 0.6f).OnPlay(() =>
            {
                // A zero-length tween delayed 0.3 s snaps the chest to zero scale halfway through
                // the 0.6 s flight.
                rectTramsform.DOScale(Vector3.zero, 0f).SetDelay(0.3f);
            }).OnComplete(() => { Destroy(gameObject); }));
            // Returned so the caller can chain or wait on it; the chest object is destroyed when
            // the flight ends, so later callbacks must not touch it.
            return sequence;
        }
        
        private void InitImage()
        {
            var data = ballGameManage.boxData;
            SingleBoxAttributes singleBoxAttributes = null;
            // Only Silver and Gold select a sprite set here.
            switch (ballGameManage.hallAwardAnimBoxTypeEnum)
            {
                case BoxData.BoxTypeEnum.Silver:
                    singleBoxAttributes = data.singleSilverBoxAttributes;
                    break;
                case BoxData.BoxTypeEnum.Gold:
                    singleBoxAttributes = data.singleGoldBoxAttributes;
                    break;
            }

            boxBottomImage.sprite = singleBoxAttributes.bottomBoxSprite;
            boxCloseHeadImage.sprite = singleBoxAttributes.closeHeadBoxSprite;
        }
    }
}
