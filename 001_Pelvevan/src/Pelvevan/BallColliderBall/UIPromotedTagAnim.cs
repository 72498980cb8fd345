/*
 * Top-layer UI panel that plays the challenge sound once when it starts. It exposes a wing
 * transform, an effect object and a canvas group for assignment in the inspector.
 */
using DG.Tweening;
using Pelvevan.Main;
using UnityEngine;
using PrireLor.UI;

using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class UIPromotedTagAnim : UIBase
    {
        public RectTransform wingRectTransform;
        public GameObject Fx_ChallengeObj;
        public CanvasGroup canvasGroup;
        
        public override UIType UIType
        {
            get { return UIType.TopUI; }
        }

        private BallGameManage ballGameManage
        {
            get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; }
        }

        public void Start()
        {
            ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.Challenge);
        }
    }
}
