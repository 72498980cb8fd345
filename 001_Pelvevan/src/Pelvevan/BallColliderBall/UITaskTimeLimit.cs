/*
 * Drives the timed-task bar shown during a match. Init reads the task's info, fills in the title,
 * icon and reward, and slides the bar in after 1.5 s. Callers then report progress through
 * UpdateSlider or UpdateRateText and can show or hide either element. When the task ends,
 * PlayFinishedAnim or PlayUnFinishedAnim shows a win or lose result. Two seconds later that result
 * plays backwards while the bar slides out.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameToolkit.Localization;
using Ma.Tool;
using UnityEngine;
using UnityEngine.UI;
using PrireLor.UI;
using Random = UnityEngine.Random;

namespace Pelvevan.BallColliderBall
{
    public class UITaskTimeLimit : UIBase
    {
        [SerializeField] private LocalizedTextBehaviour titleLocalizedText;
        [SerializeField] private Text awardNumText;
        [SerializeField] private Image awardImage;
        [SerializeField] private Image iconImage;
        [SerializeField] private Slider slider;
        [SerializeField] private Text sliderText;

        [SerializeField] private Sprite goldSprite;
        [SerializeField] private Sprite diamondSprite;

        public Text titleText;

        [SerializeField] private Animator taskResultAnimator;
        [SerializeField] private Animator taskBarAnimator;

        [SerializeField] private Text rateText;

        [SerializeField] private Material failMaterial;
        [SerializeField] private List<Texture> failTextures;

        [SerializeField] private GameObject fx_shuijing0bj;

        private int targetNum;
        private int completeNum;
        private TaskTimeLimitInfo taskTimeLimitInfo;

        private BallGameManage ballGameManage => Pelvevan.Main.FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        
        public void Init(TaskAndAchivevmentData.TaskTimeLimitTypeEnum taskTimeLimitTypeEnum)
        {
            taskTimeLimitInfo = ballGameManage.TaskAndAchivevmentData.GetTaskTimeLimitInfo(taskTimeLimitTypeEnum);
            
            // The reward is gold unless addGoldNum is 0, in which case diamonds are shown. For
            // example, addGoldNum 0 and addDiamondNum 5 give the diamond sprite and the text "5".
            var currencyEnum = CurrencyTypeEnum.Gold;
            if (taskTimeLimitInfo.addGoldNum == 0)
                currencyEnum = CurrencyTypeEnum.Diamond;
            
            titleLocalizedText.LocalizedAsset = taskTimeLimitInfo.introLocalizedText;
            iconImage.sprite = taskTimeLimitInfo.iconSprite;

            switch (currencyEnum)
            {
                case CurrencyTypeEnum.Gold:
                    awardImage.sprite = goldSprite;
                    awardNumText.text = taskTimeLimitInfo.addGoldNum.ToString();
                    break;
                case CurrencyTypeEnum.Diamond:
                    awardImage.sprite = diamondSprite;
                    awardNumText.text = taskTimeLimitInfo.addDiamondNum.ToString();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            StartCoroutine(Tool.DelayFunction(1.5f, () =>
            {
                taskBarAnimator.Play("PlayForward");
            }));
        }

        public void UpdateSlider(int complete, int target)
        {
            // For example, 3 and 5 show "3/5" and set the slider to 0.6. The target must be
            // non-zero: 3/0 gives infinity and 0/0 gives NaN.
            sliderText.text = $"{complete}/{target}";
            slider.value = (float)complete / target;
        }

        public void SetSliderActive(bool b)
        {
            slider.gameObject.SetActive(b);
        }

        public void UpdateRateText(string str)
        {
            rateText.text = str;
        }

        public void SetRateTextActive(bool b)
        {
            rateText.gameObject.SetActive(b);
        }

        public void PlayFinishedAnim()
        {
            PlayResultAnim("TaskResultWinAnimation");
            // 增加一些奖励生成飘浮的效果
            var tempGameObj = awardImage.gameObject;
            // Five copies of the reward icon are spawned as children of awardImage, each one
            // cloned from the copy before it. Each copy is placed at a random offset of up to 20
            // units on each axis.
            for (int i = 0; i < 5; i++)
            {
                tempGameObj = Instantiate(tempGameObj, awardImage.transform);
                var v2 = new Vector2(Random.Range(-20f, 20f), Random.Range(-20f, 20f));
                tempGameObj.GetComponent<RectTransform>().anchoredPosition = v2;
                var tempY = tempGameObj.transform.localPosition.y;
                
                // The start height was saved so each copy can rise to local y 70 over 1 s, then
                // bounce back to where it was placed in 0.6 s, then fade out in 0.1 s and go. SetDelay(i
                // * 0.2) staggers the copies at 0, 0.2 … 0.8 s.
                var seq = DOTween.Sequence();
                seq.Append(tempGameObj.transform.DOLocalMoveY(70f, 1f).SetDelay(i * 0.2f));
                seq.Append(tempGameObj.transform.DOLocalMoveY(tempY, 0.6f).SetEase(Ease.OutBounce));
                seq.Append(tempGameObj.GetComponent<Image>().DOFade(0f, 0.1f));
                var fadedGameObj = tempGameObj;
                seq.OnComplete(() => Destroy(fadedGameObj));
            }
            
        }
        
        public void PlayUnFinishedAnim()
        {
            // The texture is chosen by language: index 0 for Chinese and index 1 for English, so
            // failTextures needs at least two entries. Any other language throws before the
            // animation plays. The texture is set on the shared material, so every renderer that
            // uses it changes too.
            switch (Localization.Instance.CurrentLanguage)
            {
                case SystemLanguage.Chinese:
                    failMaterial.SetTexture("_DiffuseTexture", failTextures[0]);
                    break;
                case SystemLanguage.English:
                    failMaterial.SetTexture("_DiffuseTexture", failTextures[1]);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            PlayResultAnim("TaskResultLoserAnimation");
        }

        private void PlayResultAnim(string animName)
        {
            taskResultAnimator.gameObject.SetActive(true);
            taskResultAnimator.Play(animName);
            // After 2 s the same clip is replayed in playback mode at speed −2, which runs the
            // result backwards at double speed, and the task bar plays its slide-out.
            StartCoroutine(Tool.DelayFunction(2f, () =>
            {
                taskResultAnimator.StartPlayback();
                taskResultAnimator.speed = -2f;
                taskResultAnimator.Play(animName);
                taskBarAnimator.Play("PlayBackwards");
            }));
        }
    }
}
