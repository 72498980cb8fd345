/*
 * Tutorial highlight over a single button: Init finds the GameObject named Canvas, hands it and
 * the button's Image to circleShaderController and eventPenetrate, and closes the overlay when
 * that button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using PrireLor.UI;

namespace Pelvevan.BallColliderBall
{
    /// <summary>引导动画</summary>
    public class UIGuidanceAnim : UIBase
    {
        public CircleShaderController circleShaderController;

        public EventPenetrate eventPenetrate;

        public override UIType UIType => UIType.TopUI;

        public void Init(Button btn)
        {
            Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
            Image image = btn.GetComponent<Image>();
            circleShaderController.Init(canvas, image);
            eventPenetrate.Init(image);
            btn.onClick.AddListener(Close);
        }
    }
}
