using UnityEngine;
using PrireLor.UI;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// 界面动画基类
    /// </summary>
    public class UIAnimatorBase : UIBase
    {
        /// <summary>
        /// 界面对象
        /// </summary>
        public virtual GameObject animValidObj => gameObject;

        /// <summary>
        /// 动画类型
        /// </summary>
        public virtual UiAnimatorTypeEnum uiAnimatorTypeEnum => UiAnimatorTypeEnum.LeftToRight;

        /// <summary>
        /// 界面动画类型
        /// </summary>
        public enum UiAnimatorTypeEnum
        {
            /// <summary>
            /// 左滑
            /// </summary>
            LeftToRight,
            /// <summary>
            /// 由小变大
            /// </summary>
            SmallToLarge,
        }

        public virtual void Awake()
        {
            Invoke("PlayAnim", 0);
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        /// <returns></returns>
        private DG.Tweening.Sequence PlayAnim()
        {
            switch (uiAnimatorTypeEnum)
            {
                case UiAnimatorTypeEnum.LeftToRight:
                    return animValidObj.PlayForwardUiLeftToRightAnim();
                case UiAnimatorTypeEnum.SmallToLarge:
                    return animValidObj.PlayForwardUiSmallToLargeAnim();
            }
            return null;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public new void Close()
        {
            CloseAnim().OnComplete(base.Close);
        }

        private DG.Tweening.Sequence CloseAnim()
        {
            ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystems[i].gameObject.SetActive(false);
            }
            switch (uiAnimatorTypeEnum)
            {
                case UiAnimatorTypeEnum.LeftToRight:
                    return animValidObj.PlayBackwardsUiLeftToRightAnim();
                case UiAnimatorTypeEnum.SmallToLarge:
                    return animValidObj.PlayBackwardsUiSmallToLargeAnim();
            }
            return null;
        }
    }

    /// <summary>
    /// 奖励弹窗内部
    /// </summary>
    public class AwardPanelInterior : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Image smallPartImage;  //小部件
        [SerializeField] private UnityEngine.UI.Text text;             //文本介绍
        [SerializeField] private UnityEngine.UI.Image skinImage;       //皮肤图片

        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        public void Init(Sprite sprite,string str,Color textColor,Sprite backSprite ,bool isSkin)
        {
            var backImage = GetComponent<UnityEngine.UI.Image>();
            backImage.sprite = backSprite;

            UnityEngine.UI.Image image = isSkin ? skinImage : smallPartImage;
            image.sprite = sprite;
            text.text = str;
            text.color = textColor;
            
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
            Vector2 parentSizeDelta= GetComponentInParent<RectTransform>().sizeDelta;
            float parentScale = parentSizeDelta.x > parentSizeDelta.y ? parentSizeDelta.y : parentSizeDelta.x;
            float sizeScale = sizeDelta.x> sizeDelta.y ? sizeDelta.x : sizeDelta.y;
            if (parentScale < sizeScale)//父节点尺寸小于当前节点
            {
                selfRectTransform.sizeDelta = selfRectTransform.sizeDelta = selfRectTransform.sizeDelta * (parentScale / sizeScale);
            }
        }
    }
}
