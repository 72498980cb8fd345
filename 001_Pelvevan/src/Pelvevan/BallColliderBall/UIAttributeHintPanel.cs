/*
 * Hint panel that opens with the small-to-large animation on _animValidObj and closes through the
 * base class's Close when its close button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
	public class UIAttributeHintPanel : UIAnimatorBase
	{
		[SerializeField]
		private Button closeBtn;
		[SerializeField]
		private GameObject _animValidObj;

		public override GameObject animValidObj
		{
			get
			{
				return _animValidObj;
			}
		}

		public override UiAnimatorTypeEnum uiAnimatorTypeEnum
		{
			get
			{
				return UiAnimatorTypeEnum.SmallToLarge;
			}
		}

		private void Start()
		{
			closeBtn.onClick.AddListener(Close);
		}
	}
}
