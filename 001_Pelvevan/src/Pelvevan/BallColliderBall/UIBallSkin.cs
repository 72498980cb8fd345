/*
 * Skin panel. On Start every button in closeBtns closes the panel, and the hint button opens the
 * attribute hint panel through the shared game manager. The hall sets this panel's close callback
 * when it opens it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameToolkit.Localization;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
    public class UIBallSkin : UIAnimatorBase
    {
        [SerializeField] private Button hintBtn;
        [SerializeField] private List<Button> closeBtns;

        #region Private Method

        private BallGameManage ballGameManage
        {
            get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; }
        }

        #endregion

        #region Monobehaviour Method

        private void Start()
        {
            InitBtn();
        }

        #endregion

        /// <summary>
        /// Several close buttons share one handler, so any of them ends the panel the same way.
        /// </summary>
        private void InitBtn()
        {
            foreach (Button closeBtn in closeBtns)
            {
                closeBtn.onClick.AddListener(OnCloseBtn);
            }
            hintBtn.onClick.AddListener(OnHintBtn);
        }

        private void OnHintBtn()
        {
            ballGameManage.CreateUIPanel(BallConst.UIAttributeHintPanel, true);
        }

        private void OnCloseBtn()
        {
            Close();
        }
    }
}
