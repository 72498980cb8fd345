/*
 * A popup that opens with the base class's small-to-large animation on the assigned object and
 * closes through the inherited Close when its button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class UIUnlockedCompetition : UIAnimatorBase
    {
        [SerializeField] private GameObject _animValidObj;
        [SerializeField] private Button closeBtn;

        public override GameObject animValidObj => _animValidObj;
        public override UiAnimatorTypeEnum uiAnimatorTypeEnum => UiAnimatorTypeEnum.SmallToLarge;

        private void Start()
        {
            closeBtn.onClick.AddListener(Close);
        }
    }
}
