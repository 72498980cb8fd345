/*
 * Shows the player's current rank when it did not change. The badge is initialised from player
 * prefs and pops from zero to 1.5 times its size and back to normal in 0.35 s. In Ordinary mode
 * the description text is retyped from empty over 1.2 s; in the other two modes it is hidden. The
 * callback fires when the badge sequence ends, which can be before the typing finishes.
 */
using System;
using DG.Tweening;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;
using PrireLor.UI;

namespace Pelvevan.BallColliderBall
{
    /// <summary>不升降段/星级动画弹窗</summary>
    public class UIDanNotAlterAnim : UIBase
    {
        [SerializeField] private UIDanGrading nowUiDanGrading;
        [SerializeField] private Text describeText;

        private BallGameManage ballGameManage
        {
            get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; }
        }

        public void Init(System.Action completeAction)
        {
            int danGradingReplaceNum = ballGameManage.playerPrefsManage.danGradingReplaceNum;
            nowUiDanGrading.Init(danGradingReplaceNum);
            nowUiDanGrading.transform.localScale = Vector3.zero;
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(nowUiDanGrading.transform.DOScale(Vector3.one * 1.5f, 0.25f));
            mySequence.Append(nowUiDanGrading.transform.DOScale(Vector3.one * 1f, 0.1f));
            switch (ballGameManage.gameModeTypeEnum)
            {
                case GameModeTypeEnum.Ordinary:
                    describeText.gameObject.SetActive(true);
                    // The text already set on describeText is the target; clearing it first lets
                    // DOText type it out with rich text enabled.
                    string describe = describeText.text;
                    describeText.text = "";
                    describeText.DOText(describe, 1.2f, true);
                    break;
                case GameModeTypeEnum.Promotion:
                    describeText.gameObject.SetActive(false);
                    break;
                case GameModeTypeEnum.Award:
                    describeText.gameObject.SetActive(false);
                    break;
                default:
                    // A mode not listed throws here, before the completion callback is attached,
                    // so that callback is never invoked.
                    throw new ArgumentOutOfRangeException();
            }
            mySequence.OnComplete(() => completeAction?.Invoke());
        }
    }
}
