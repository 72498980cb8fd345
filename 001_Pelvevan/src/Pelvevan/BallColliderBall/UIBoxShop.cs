/*
 * Box shop panel that fills its grid on Start and then wires its close buttons. The free box
 * always comes first. If isShowAwardBoxLocation is set, Ordinary and Rare boxes follow; otherwise
 * three empty placeholders do, so this code adds four children to the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameToolkit.Localization;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
    public class UIBoxShop : UIAnimatorBase
    {
        [SerializeField] private GridLayoutGroup boxMiddle;
        [SerializeField] private List<Button> closeBtns;

        #region Private Method

        private BallGameManage ballGameManage
        {
            get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; }
        }

        /// <summary>
        /// A free box starts in its countdown state and any other type starts waiting to be bought;
        /// the third argument is always 0 here.
        /// </summary>
        private void CreateSingleBox(BoxData.BoxTypeEnum t)
        {
            ballGameManage.CreateGameObj(BallConst.SingleStoreBox,
                    boxMiddle.gameObject)
                .GetComponent<SingleStoreBox>()
                .Init(t, t == BoxData.BoxTypeEnum.Free ? BoxData.BoxCurrentStatusEnum.CountDown : BoxData.BoxCurrentStatusEnum.WaitBuy,
                    0);
        }

        #endregion

        #region Monobehaviour Method

        private void Start()
        {
            InitBox();
            InitBtn();
        }

        #endregion

        private void InitBox()
        {
            CreateSingleBox(BoxData.BoxTypeEnum.Free);
            if (ballGameManage.playerPrefsManage.isShowAwardBoxLocation)
            {
                CreateSingleBox(BoxData.BoxTypeEnum.Ordinary);
                CreateSingleBox(BoxData.BoxTypeEnum.Rare);
            }
            else
            {
                // Three empty placeholders stand in for the boxes that are not shown yet.
                for (int i = 0; i < 3; i++)
                    ballGameManage
                        .CreateGameObj(BallConst.SingleEmptyBox,
                             boxMiddle.gameObject);
            }

        }

        private void InitBtn()
        {
            foreach (Button closeBtn in closeBtns)
            {
                closeBtn.onClick.AddListener(OnClose);
            }
        }
        private void OnClose()
        {
            Close();
        }
    }
}
