/*
 * Sign-in panel on the top UI layer; Start wires every close button straight to Close, and the
 * panel does nothing else.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PrireLor.UI;
using Image = UnityEngine.UI.Image;

namespace Pelvevan.BallColliderBall
{
    public class UISign_In : UIAnimatorBase
    {
        private BallGameManage ballGameManage => Pelvevan.Main.FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key)
                .ballGameManage;
        
        [SerializeField] 
        private List<Button> closeBtns;//关闭按钮集合

        /// <summary>
        /// Overrides the layer so this panel sits in the top UI group.
        /// </summary>
        public override UIType UIType => UIType.TopUI;

        void Start()
        {
            InitBtn();
        }

        private void InitBtn()
        {
            foreach (var _btn in closeBtns)
            {
                _btn.onClick.AddListener(Close);
            }
        }
    }
}
