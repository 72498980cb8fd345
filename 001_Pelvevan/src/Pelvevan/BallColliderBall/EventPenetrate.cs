/*
 * Lets the guidance mask pass a touch through to the target button only: a point on the target
 * is not a hit for the mask.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class EventPenetrate : MonoBehaviour, ICanvasRaycastFilter
    {
        private Image target;

        public void Init(Image target)
        {
            this.target = target;
        }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (target == null) return true;
            var corners = new Vector3[4];
            target.rectTransform.GetWorldCorners(corners);
            return !(sp.x >= corners[0].x && sp.x <= corners[2].x && sp.y >= corners[0].y && sp.y <= corners[2].y);
        }
    }
}
