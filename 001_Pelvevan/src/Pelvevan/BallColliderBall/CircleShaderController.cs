/*
 * The guidance spotlight: the full-screen mask's material cuts a circle around the target button,
 * the circle shrinking from the whole screen onto it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class CircleShaderController : MonoBehaviour
    {
        [SerializeField] private float shrinkTime = 0.3f;

        private Material material;
        private float targetRadius;
        private float currentRadius;
        private float shrinkSpeed;

        public void Init(Canvas canvas, Image target)
        {
            var corners = new Vector3[4];
            target.rectTransform.GetWorldCorners(corners);
            // The center lies midway between the bottom-left and top-right world corners,
            // converted into the canvas's local coordinates.
            Vector3 center = canvas.transform.InverseTransformPoint((corners[0] + corners[2]) / 2);
            Vector3 size = canvas.transform.InverseTransformPoint(corners[2]) - canvas.transform.InverseTransformPoint(corners[0]);
            // The radius is half the diagonal, so the circle passes through the target's corners:
            // a 100x100 button gives about 70.7.
            targetRadius = size.magnitude / 2;

            var canvasRect = (canvas.transform as RectTransform).rect;
            // The radius starts at the canvas's full diagonal, so a center on the canvas leaves
            // the whole canvas inside the circle.
            currentRadius = canvasRect.size.magnitude;
            // The speed is constant, so the shrink takes shrinkTime: a diagonal of 2000 and a
            // target of 70 give about 6433 per second over 0.3 s.
            shrinkSpeed = (currentRadius - targetRadius) / shrinkTime;

            var mask = GetComponent<Image>();
            // The material is copied, so setting its properties leaves the mask's shared material
            // unchanged.
            material = mask.material != null ? new Material(mask.material) : new Material(Shader.Find("UI/CircleMask"));
            mask.material = material;
            material.SetVector("_Center", new Vector4(center.x, center.y, 0, 0));
            material.SetFloat("_Slider", currentRadius);
        }

        private void Update()
        {
            // MoveTowards never overshoots, so the radius lands exactly on targetRadius and the
            // updates stop there.
            if (material == null || currentRadius <= targetRadius) return;
            currentRadius = Mathf.MoveTowards(currentRadius, targetRadius, shrinkSpeed * Time.deltaTime);
            material.SetFloat("_Slider", currentRadius);
        }
    }
}
