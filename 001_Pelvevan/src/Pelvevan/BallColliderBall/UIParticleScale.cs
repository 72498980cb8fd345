/*
 * Stretches child particle systems to fit the canvas. Awake records each system's starting local
 * scale, including inactive ones. Start multiplies x and y by the canvas size divided by a 768 by
 * 1366 design size and leaves z unchanged.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class UIParticleScale : MonoBehaviour
    {
        private class ScaleData
        {
            public Transform transform = null;
            public Vector3 beginScale = Vector3.one;
        }

        private List<ScaleData> scaleDatas;

        void Awake()
        {
            scaleDatas = new List<ScaleData>();

            var particleSystems = transform.GetComponentsInChildren<ParticleSystem>(true);

            foreach (var item in particleSystems)
            {
                ScaleData scaleData = new ScaleData();
                scaleData.transform = item.transform;
                scaleData.beginScale = item.transform.localScale;
                scaleDatas.Add(scaleData);
            }
        }

        void Start()
        {
            float designWidth = 768f; //设计宽
            float designHeight = 1366f;

            var scaler = GetComponentInParent<UnityEngine.UI.CanvasScaler>();
            RectTransform rect = scaler.GetComponent<RectTransform>();

            foreach (var item in scaleDatas)
            {
                // Skips systems destroyed between Awake and Start.
                if (item.transform == null) continue;
                // Example: a 1080 by 1920 canvas gives factors of 1.40625 and about 1.406. Scaling
                // always starts from the recorded scale, so the factors are not applied on top of
                // each other.
                float width = rect.sizeDelta.x / designWidth;
                float height = rect.sizeDelta.y / designHeight;
                Vector3 vector3 = item.beginScale;
                vector3.x = vector3.x * width;
                vector3.y = vector3.y * height;

                item.transform.localScale = vector3;
            }
        }
    }
}
