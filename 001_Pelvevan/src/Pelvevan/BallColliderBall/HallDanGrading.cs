/*
 * Shows the player's dan grade in the hall, hidden until a game has been started. In Promotion
 * mode it plays a one-time promotion tag animation that flies a wing to the grade badge and fades
 * the trophy in. A persisted flag in playerPrefsManage keeps that animation from replaying.
 */
using DG.Tweening;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class HallDanGrading : MonoBehaviour
    {
        [SerializeField] private UIDanGrading uiDanGrading;
        [SerializeField] private Image trophyImage;

        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        void Start()
        {
            
            // Zero starts means there is no grade to show yet, so the whole object is hidden and
            // no init runs.
            if (ballGameManage.playerPrefsManage.gameStartsNumber == 0)
            {
                gameObject.SetActive(false);
                return;
            }
            
            uiDanGrading.Init(ballGameManage.playerPrefsManage.danGradingReplaceNum);
            if (ballGameManage.gameModeTypeEnum == GameModeTypeEnum.Promotion)
            {
                PlayPromotedTagAnim();
            }
        }

        private void PlayPromotedTagAnim()
        {
            var trophyImageCg = trophyImage.GetComponent<CanvasGroup>();
            // Already played: just show the trophy at full opacity.
            if (ballGameManage.playerPrefsManage.isPlayedPromotedAnim)
            {
                trophyImageCg.alpha = 1;
                return;
            }
            
            trophyImageCg.alpha = 0;
            var uiPromotedTagAnim = ballGameManage.CreateUIPanel<UIPromotedTagAnim>(BallConst.UIPromotedTagAnim,true);
            var wingRectTransform = uiPromotedTagAnim.wingRectTransform;
            var cg = uiPromotedTagAnim.canvasGroup;
            
            var sequence = DOTween.Sequence();
            // After a 1.3 s delay the wing moves for 0.5 s to the grade badge's world position;
            // then the panel fades out while the trophy fades in.
            sequence.Append(wingRectTransform.DOMove(uiDanGrading.transform.position, 0.5f).SetDelay(1.3f));
            sequence.Append(cg.DOFade(0, 0.5f).OnPlay(() =>
            {
                uiPromotedTagAnim.Fx_ChallengeObj.SetActive(false);
                trophyImageCg.DOFade(1, 0.5f);
            }));
            // The flag is set as soon as the sequence is built, not when it ends, so leaving
            // mid-animation still counts as played.
            ballGameManage.playerPrefsManage.isPlayedPromotedAnim = true;
        }
    }
}
