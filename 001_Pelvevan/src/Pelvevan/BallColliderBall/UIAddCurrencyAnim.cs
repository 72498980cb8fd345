/*
 * The currency fly-in: the coins (or diamonds) of this effect scatter around where it was born,
 * fly to the hall's gold or diamond counter, which bounces as each arrives, and the effect goes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class UIAddCurrencyAnim : MonoBehaviour
    {
        [SerializeField] private float scatterRadius = 150f;
        [SerializeField] private Sprite goldSprite;
        [SerializeField] private Sprite diamondSprite;

        public void Init(Transform effectTransform, GameObject targetObj, CurrencyTypeEnum currencyTypeEnum)
        {
            var sprite = currencyTypeEnum == CurrencyTypeEnum.Gold ? goldSprite : diamondSprite;
            var targetPoss = new List<Vector3>();
            foreach (var animator in effectTransform.GetComponentsInChildren<Animator>())
            {
                var image = animator.GetComponent<Image>();
                if (image != null) image.sprite = sprite;
                targetPoss.Add(effectTransform.position + (Vector3)(Random.insideUnitCircle * scatterRadius));
            }

            effectTransform.PlayUIAddCurrencyAnim(targetPoss, targetObj.transform, currencyTypeEnum);
            // The longest flight is 0.4 s out and at most 0.7 s back, the bounce 0.04 s after it.
            Destroy(gameObject, 1.5f);
        }
    }
}
