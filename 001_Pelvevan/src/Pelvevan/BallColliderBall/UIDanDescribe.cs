/*
 * Rank description popup that opens with the small-to-large animation on _animValidObj and is
 * closed through the inherited Close when closeBtn is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using PrireLor.UI;

namespace Pelvevan.BallColliderBall
{
    public class UIDanDescribe : UIAnimatorBase
    {
        [SerializeField] private Button closeBtn;
        [SerializeField] private GameObject _animValidObj;
        public override GameObject animValidObj => _animValidObj;
        public override UiAnimatorTypeEnum uiAnimatorTypeEnum => UiAnimatorTypeEnum.SmallToLarge;

        private void Start()
        {
            closeBtn.onClick.AddListener(Close);
        }
    }
}
