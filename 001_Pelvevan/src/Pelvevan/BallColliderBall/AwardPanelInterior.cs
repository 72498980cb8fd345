// One row of the award panel: an item's image and text on its frame.
using UnityEngine;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// 奖励弹窗内部
    /// </summary>
    public class AwardPanelInterior : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Image smallPartImage;  //小部件
        [SerializeField] private UnityEngine.UI.Text text;             //文本介绍
        [SerializeField] private UnityEngine.UI.Image skinImage;       //皮肤图片

        /// <summary>
        /// The manager is looked up through the DataCenter under BallConst.key on each access; it
        /// is read only for a skin's material.
        /// </summary>
        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        public void Init(Sprite sprite,string str,Color textColor,Sprite backSprite ,bool isSkin)
        {
            // The row's own Image is the frame, and it takes backSprite.
            var backImage = GetComponent<UnityEngine.UI.Image>();
            backImage.sprite = backSprite;

            // A skin uses skinImage and any other item uses smallPartImage. Only the chosen image
            // is activated below.
            UnityEngine.UI.Image image = isSkin ? skinImage : smallPartImage;
            image.sprite = sprite;
            text.text = str;
            text.color = textColor;
            
            // SetNativeSize runs first, so the fit below scales from the sprite's own size.
            image.SetNativeSize();
            SetImageAdaptive(image.GetComponent<RectTransform>());

            if (isSkin)
            {
                backImage.material= ballGameManage.streamerLightMaterial;
                image.material = ballGameManage.streamerLightMaterial;
            }
            image.gameObject.SetActive(true);
        }

        private void SetImageAdaptive(RectTransform selfRectTransform)
        {            
            Vector2 sizeDelta = selfRectTransform.sizeDelta;
            // GetComponentInParent checks this object first, so this is the row's own
            // RectTransform, which holds the image.
            Vector2 parentSizeDelta= GetComponentInParent<RectTransform>().sizeDelta;
            // The row's smaller side is compared with the image's larger side, so the image fits
            // in both directions.
            float parentScale = parentSizeDelta.x > parentSizeDelta.y ? parentSizeDelta.y : parentSizeDelta.x;
            float sizeScale = sizeDelta.x> sizeDelta.y ? sizeDelta.x : sizeDelta.y;
            if (parentScale < sizeScale)//父节点尺寸小于当前节点
            {
                // The scale is uniform, so the aspect ratio is kept: an image of 200x100 in a row
                // of 120x150 is scaled by 120/200 = 0.6, to 120x60.
                selfRectTransform.sizeDelta = selfRectTransform.sizeDelta * (parentScale / sizeScale);
            }
        }
    }
}
