/*
 * Runs the matchmaking panel. Init shows the panel, picks a random wait of one to three seconds
 * and picks the seat count from the game mode. It then starts a tween that counts the player
 * number up from zero over that wait. Each frame, Update shows the elapsed time until a deadline
 * 0.7 seconds after the wait ends, and then GameStart hands control to the hall once. Cancelling
 * before then kills the count tween, hides the panel, stops the per-frame work and plays the
 * hall's return animations. When the count tween finishes, the cancel listeners are removed, so
 * the match can no longer be backed out of.
 */
using DG.Tweening;
using GameToolkit.Localization;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using PrireLor.UI;
using System;

namespace Pelvevan.BallColliderBall
{
    public class UIMatching : UIBase
    {
        /// <summary>
        /// Set on the first frame after the deadline so that GameStart runs only once, because
        /// Update keeps running while isMatching stays true.
        /// </summary>
        private bool matchSuccessful;
        private int matchingPeopleMax;
        private float randomSeconds;
        private bool isMatching;
        private DateTime targetCountDown;
        /// <summary>
        /// Seconds elapsed since Init, summed from frame deltas and shown by UpdateCountDownText.
        /// </summary>
        private float timeSpend;

        [SerializeField]
        private Text peopleNumbText;
        [SerializeField]
        private Button CancelBtn;
        [SerializeField]
        private Text countDownText;
        [SerializeField]
        private GameObject fx_PiPeiJieShu;

        private BallGameManage ballGameManage
        {
            get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; }
        }

        #region 初始化

        public void Init()
        {
            //匹配开始
            ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.BeginMatching);

            gameObject.SetActive(true); //显示自己
            timeSpend = 0;
            isMatching = true;
            // InitBtn removes the listener before adding it, so calling Init again still leaves
            // only one cancel listener.
            InitBtn();
            // Must run before UpdatePeopleNumbText, which uses randomSeconds as the duration of
            // its tween.
            InitCountDown();

            matchSuccessful = false; //匹配成功状态
            switch (ballGameManage.gameModeTypeEnum)
            {
                case GameModeTypeEnum.Ordinary:
                    matchingPeopleMax = ballGameManage.ballData.chairsNumber;
                    break;
                case GameModeTypeEnum.Promotion:
                    matchingPeopleMax = ballGameManage.ballData.chairsPromotionNumber;
                    break;
                case GameModeTypeEnum.Award:
                    matchingPeopleMax = 1;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            UpdatePeopleNumbText();
        }

        private void InitBtn()
        {
            CancelBtn.onClick.RemoveListener(OnCancelBtn);
            CancelBtn.onClick.AddListener(OnCancelBtn);
        }

        private void InitCountDown()
        {
            //随机数范围
            randomSeconds = UnityEngine.Random.Range(1f, 3f);
            // Example: randomSeconds 2.1 sets the deadline 2.8 s ahead, and the people counter
            // reaches its maximum at 2.1 s. That leaves 0.7 s for the success effect and sound
            // before the game starts.
            targetCountDown = DateTime.Now.AddSeconds(randomSeconds + 0.7f);
        }

        #endregion

        #region 每帧执行

        private void Update()
        {
            if (!isMatching) return;

            UpdateCountDownText();
        }

        private void UpdateCountDownText()
        {
            if (targetCountDown > DateTime.Now)
            {
                timeSpend += Time.deltaTime;
                // Example: timeSpend 3.47 gives second 3 and hundred 47, shown as "3:47".
                int hour = (int) timeSpend / 3600;
                int minute = ((int) timeSpend - hour * 3600) / 60;
                int second = (int) timeSpend - hour * 3600 - minute * 60;
                int hundred = (int) ((timeSpend - (int) timeSpend) * 100);

                countDownText.text = string.Format("{0}:{1}", second, hundred);
            }
            else
            {
                if (matchSuccessful) return;
                matchSuccessful = true;
                CancelBtn.onClick.RemoveAllListeners();

                GameStart();
            }
        }

        #endregion

        #region

        Sequence sequence;

        private void UpdatePeopleNumbText()
        {
            int tempNum = 0;

            //添加动态效果
            sequence = DOTween.Sequence();
            // Tweens a local int from 0 to matchingPeopleMax at a linear rate, and each update
            // writes the current value to the label.
            sequence.Append(DOTween.To(() => tempNum, k => tempNum = k, matchingPeopleMax, randomSeconds).SetEase(Ease.Linear).
                OnUpdate(() =>
                {
                    peopleNumbText.text = tempNum.ToString();
                }));
            sequence.OnComplete(() =>
            {
                fx_PiPeiJieShu.gameObject.SetActive(true);
                ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.MatchSuccessful);
                CancelBtn.onClick.RemoveAllListeners(); //取消事件绑定
            });
        }
        /// <summary>
        /// 游戏开始
        /// </summary>
        private void GameStart()
        {
            //发消息
            ballGameManage.uiBallHall.GameStart();
        }

        private void OnCancelBtn()
        {
            ballGameManage.uiBallHall.GetComponent<Animator>().Play("PlayBackwards");
            ballGameManage.uiBallHall.boxShop.PlayEnlargeAnim();
            // Kill(false) stops the count without jumping to its end, so the completion callback
            // with the success effect, sound and listener removal never runs.
            sequence.Kill(false);
            gameObject.SetActive(false);
            isMatching = false;
        }

        #endregion
    }
}
