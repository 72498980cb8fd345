/*
 * The hall screen of the ball game sets up the lobby and hands control to a match. On Start it
 * registers itself with the shared game manager, picks the game mode, wires its buttons, builds a
 * rotatable preview model and then runs a fixed series of startup hints and animations. Some of
 * those startup steps add to sign_inObstaclesNum when they show a compulsory guide or an award-box
 * animation. ShowSign_in runs after them, so the sign-in panel opens only when none of them did.
 * The start button plays the outgoing animations and starts matching; GameStart, which this class
 * never calls itself, resets per-match state, opens the game panels and closes the hall.
 */
using System;
using System.Globalization;
using DG.Tweening;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PrireLor.UI;
using GameToolkit.Localization;
using InformationCollection;

namespace Pelvevan.BallColliderBall
{
    public class UIBallHall : UIBase
    {
        public Button gameStartBtn;

        [SerializeField] private Button backBtn;
        [SerializeField] private Button goldBtn;
        [SerializeField] private Button diamondBtn;
        [SerializeField] private RawImage rawImage;
        [SerializeField] private Button showDanDescribeBtn;
        [SerializeField] private UIMatching uiMatching;
        /// <summary>
        /// Built at runtime by InitHallModelMgr rather than serialized, so it is null until Start
        /// has run; Close destroys it.
        /// </summary>
        [NonSerialized] public HallModelMgr hallModelMgr;
        [SerializeField] private OnLineAwardGold onLineAwardGold;

        public Button skinBtn;
        public GuidanceFingerMgr guidanceFingerMgr;
        public BoxShop boxShop;
        public AwardBoxMgr awardBoxMgr;
        public GameObject goldImageObj;
        public GameObject diamondImageObj;
        public Button rankingBtn;
        public Button refitUpgradeBtn;
        public RemindMgr remindMgr;

        /// <summary>
        /// Counts startup conditions that must block the sign-in panel; ShowSign_in opens the panel
        /// only while it is still zero.
        /// </summary>
        private int sign_inObstaclesNum;

        #region Private Method

        /// <summary>
        /// Looked up through the DataCenter on every access rather than cached.
        /// </summary>
        private BallGameManage ballGameManage
        {
            get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; }
        }

        #endregion

        /// <summary>
        /// Order matters here: uiBallHall is set first, and every step that can raise
        /// sign_inObstaclesNum (award box, refit guidance, start guidance) runs before ShowSign_in
        /// reads the counter.
        /// </summary>
        private void Start()
        {
            ballGameManage.uiBallHall = this;

            UpdateGameMode();
            InitBtn();
            Init3DRotation();
            InitHallModelMgr();
            PlayAddGoldAnim();
            // Copies the current dan replace number into the old-value field each time the hall
            // opens.
            ballGameManage.oldDanGradingReplaceNum = ballGameManage.playerPrefsManage.danGradingReplaceNum;
            UpdateDailyTask();
            InitUIUnlockedCompetition();
            PlayAwardBoxAnim();
            UpdateRefitUpgradeGuidanceAnim();
            UpdateGameStartGuidanceAnim();
            ShowSign_in();
            ShowBoxFullHint();
            ballGameManage.adManage.Load(AdsTypes.Video_Incentives_3);
        }

        private void UpdateGameMode()
        {
            int currentVictoryNum = ballGameManage.playerPrefsManage.gameVictoriesNumber;
            // Every fifth victory (5, 10, 15 …) is an award game, and the > 0 test keeps zero
            // victories out; with 7 victories, 7 % 5 = 2, so the promotion check decides between
            // Promotion and Ordinary.
            if (currentVictoryNum > 0 && currentVictoryNum % 5 == 0)
            {
                ballGameManage.gameModeTypeEnum = GameModeTypeEnum.Award;
                return;
            }

            ballGameManage.gameModeTypeEnum =
                ballGameManage.danGradingMgr.IsPromotedLevel() ? GameModeTypeEnum.Promotion : GameModeTypeEnum.Ordinary;
        }

        private void ShowBoxFullHint()
        {
            // The flag is cleared in GameStart, so the limit hint appears only in the hall entry
            // after a box was earned with a full chest.
            if (ballGameManage.isAwardBoxFullGetNewBox == false) return;
            ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.TheTreasureChestHasReachedTheLimit);
        }

        private void InitUIUnlockedCompetition()
        {
            BallPlayerPrefsManage playerPrefsManage = ballGameManage.playerPrefsManage;
            // Fires once: the highest dan reached must be Gold or above, and the flag is set to
            // true afterwards so later hall entries skip the panel.
            if (Tool.GetDanGradingData(playerPrefsManage.highestDanGradingReplaceNum).danGradingNum >= (int)DanGradingEnum.Gold &&
                playerPrefsManage.isShowedUnlockedCompetition == false)
            {
                ballGameManage.uiHintManage.ShowHintPanel(UIHintPanel.HintTextEnum.YourLevelIsUpToGold);
                playerPrefsManage.isShowedUnlockedCompetition = true;
            }
        }

        private void UpdateGameStartGuidanceAnim()
        {
            // Only on first start does the forced finger appear on the start button, and that also
            // blocks the sign-in panel.
            if (!ballGameManage.playerPrefsManage.isFirstStart) return;
            guidanceFingerMgr.ShowCompulsoryGuidanceFingerMake(gameStartBtn.gameObject, gameStartBtn);
            sign_inObstaclesNum++;
        }

        /// <summary>
        /// Public so it can be rerun; the refit button stays hidden until debris is opened, and its
        /// forced guidance shows until OnRefitUpgradeBtn sets the played flag.
        /// </summary>
        public void UpdateRefitUpgradeGuidanceAnim()
        {
            BallPlayerPrefsManage playerPrefsManage = ballGameManage.playerPrefsManage;

            if (playerPrefsManage.isOpenedDebris == false)
            {
                refitUpgradeBtn.gameObject.SetActive(false);
                return;
            }
            else
                refitUpgradeBtn.gameObject.SetActive(true);

            if (playerPrefsManage.isPlayedCompulsoryDebrisShopGuidance) return;

            guidanceFingerMgr.ShowCompulsoryGuidanceFingerMake(refitUpgradeBtn.gameObject, refitUpgradeBtn);
            sign_inObstaclesNum++;
        }

        private void ShowSign_in()
        {
            if (sign_inObstaclesNum > 0) return;
            // A missing key falls back to DateTime.MinValue written as text, which parses to a
            // date far in the past, so a first run never counts as the same day.
            string readDateTimeString =
                PlayerPrefs.GetString("SignData", DateTime.MinValue.ToString());
            DateTime readDateTime = DateTime.Parse(readDateTimeString);

            if (new SignView().IsSameDay(readDateTime, DateTime.Now)) return;

            // Closing the sign-in panel refreshes the preview model and the sign-in button's
            // reminder mark.
            ballGameManage.CreateUIPanel<UISign_In>(BallConst.UISign_In, true)
                .OnCloseCall = delegate
                {
                    hallModelMgr.UpdateModel();
                    remindMgr.UpdateSignInBtnMark();
                };
        }

        private void UpdateDailyTask()
        {
            // When isUpdateDailyTask reports a new period, the task list is cleared and every
            // daily task type's claimed status is reset to false.
            if (!ballGameManage.playerPrefsManage.isUpdateDailyTask()) return;

            ballGameManage.playerPrefsManage.ClearEveryDayTask();

            Tool.ForeachEnum<TaskAndAchivevmentData.TaskDailyTypeEnum>(t =>
            {
                ballGameManage.playerPrefsManage.SetTaskDailyGetStatus(t, false);
            });
        }

        private void InitHallModelMgr()
        {
            // The manager lives on a child of the hall, while showModelObj is created at the scene
            // root with a 150° yaw; Close destroys both separately for that reason.
            var go = new GameObject("InitHallModelMgrObj");
            go.transform.SetParent(transform);
            hallModelMgr = go.AddComponent<HallModelMgr>();
            hallModelMgr.showModelObj = new GameObject("ShowModelObj");
            hallModelMgr.showModelObj.transform.localEulerAngles = new Vector3(0, 150, 0);
            hallModelMgr.UpdateModel();
        }

        private void PlayAwardBoxAnim()
        {
            // Unfinished box-unlock guidance blocks the sign-in panel even when there is no box
            // animation to play.
            if (!ballGameManage.playerPrefsManage.isPlayedCompulsoryUnlockedBoxGuidance) sign_inObstaclesNum++;
            // A null box type means no award box is waiting to be animated into the hall.
            if (ballGameManage.hallAwardAnimBoxTypeEnum == null) return;
            sign_inObstaclesNum++;
            // Input is cut off for the whole flight and re-enabled only in the tween's OnComplete.
            ballGameManage.eventSystem.gameObject.SetActive(false);
            // Waits 0.1 s before spawning the flying box.
            StartCoroutine(Tool.DelayFunction(0.1f, () =>
            {
                var animBoxObj = ballGameManage
                    .CreateGameObj(BallConst.HallBoxAnim, gameObject)
                    .GetComponent<HallBoxAnim>();
                GameObject awardBoxLocation = awardBoxMgr.awardBoxLocations[ballGameManage.hallAwardBoxIndex];
                Vector3 targetPos = awardBoxLocation.transform.position;
                awardBoxMgr.SetAwardBoxLocationActive(awardBoxLocation, true);
                var singleAwardBoxObj = awardBoxLocation.GetComponentInChildren<SingleAwardBox>().gameObject;
                // The real box is hidden while the animated copy flies to its position, and its
                // location is shown only during the flight.
                singleAwardBoxObj.SetActive(false);
                animBoxObj.Play(targetPos).OnComplete(() =>
                {
                    singleAwardBoxObj.SetActive(true);
                    awardBoxMgr.SetAwardBoxLocationActive(awardBoxLocation, false);
                    ballGameManage.eventSystem.gameObject.SetActive(true);
                });
            }));
        }

        private void PlayAddGoldAnim()
        {
            // Runs only after a match that added gold; GameStart clears the flag.
            if (!ballGameManage.isBureauAddGold) return;
            BallDotweenManage.PlayHallAddGoldAnim(Vector3.zero);
        }

        private void Init3DRotation()
        {
            // Drag events on the raw image are routed to OnDrop, which spins the preview model.
            EventTrigger trigger = rawImage.gameObject.AddComponent<EventTrigger>();
            var entry = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
            UnityEngine.Events.UnityAction<BaseEventData> callAction = OnDrop;
            entry.callback.AddListener(callAction);
            trigger.triggers.Add(entry);
        }

        private void InitBtn()
        {
            // The skin, gold and diamond buttons all open the skin panel and differ only in the
            // analytics event they send.
            skinBtn.onClick.AddListener(() =>
            {
                ballGameManage.iCMgr.SendEvent("shop_button", IcSdkEnum.All);
                OnSkinBtn();
            });
            goldBtn.onClick.AddListener(() =>
            {
                ballGameManage.iCMgr.SendEvent("coin_button", IcSdkEnum.All);
                OnSkinBtn();
            });
            diamondBtn.onClick.AddListener(() =>
            {
                ballGameManage.iCMgr.SendEvent("diamonds_button", IcSdkEnum.All);
                OnSkinBtn();
            });
            gameStartBtn.onClick.AddListener(OnGameStartBtn);
            backBtn.onClick.AddListener(OnBackBtn);
            refitUpgradeBtn.onClick.AddListener(OnRefitUpgradeBtn);
            showDanDescribeBtn.onClick.AddListener(OnShowDanDescribeBtn);
            rankingBtn.onClick.AddListener(OnRankingBtn);
        }

        private void OnShowDanDescribeBtn()
        {
            ballGameManage.iCMgr.SendEvent("divisions_button", IcSdkEnum.All);
            ballGameManage.CreateUIPanel(BallConst.UIDanDescribe, true);
        }

        private void OnRankingBtn()
        {
            ballGameManage
                .CreateUIPanel<UIRanking>(BallConst.UIRanking, true)
                .OnCloseCall =
                remindMgr.UpdateRankingBtnMark;
        }

        private void OnRefitUpgradeBtn()
        {
            ballGameManage.iCMgr.SendEvent("skill_button", IcSdkEnum.All);
            if (!ballGameManage.playerPrefsManage.isPlayedCompulsoryDebrisShopGuidance)
            {
                ballGameManage.playerPrefsManage.isPlayedCompulsoryDebrisShopGuidance = true;
                guidanceFingerMgr.HideGuidanceFingerMake(refitUpgradeBtn.gameObject);
            }

            ballGameManage
                .CreateUIPanel<UIRefitUpgrade>(BallConst.UIRefitUpgrade, true)
                .OnCloseCall = delegate
                {
                    remindMgr.UpdateDebrisBoxGetTime();
                    onLineAwardGold.UpdateOnLineAwardGoldBtnStatus();
                };
        }


        private void OnSkinBtn()
        {
            ballGameManage
                .CreateUIPanel<UIBallSkin>(BallConst.UIBallSkin, true)
                .OnCloseCall = delegate
                {
                    hallModelMgr.UpdateModel();
                    remindMgr.UpdateSkinBtnMark();
                };
        }

        private void OnGameStartBtn()
        {
            // Starts matching and plays the outgoing animations; index 0 needs at least one
            // Animator under the preview model.
            GetComponent<Animator>().Play("PlayForward");
            boxShop.PlayNarrowAnim();
            uiMatching.Init();
            hallModelMgr.showModelObj.GetComponentsInChildren<Animator>()[0].Play("Hit_Behind");
        }

        /// <summary>
        /// The event is sent before the reset so it still sees the mode chosen at Start, and the
        /// game stays paused after ResetData until the panels call for ready.
        /// </summary>
        public void GameStart()
        {
            guidanceFingerMgr.HideGuidanceFingerMake(gameStartBtn.gameObject);
            ballGameManage.isBureauAddGold = false;

            OnSendGameStartMessage();
            CreateAdditionUi();
            ballGameManage.totalSeconds = 0;
            ballGameManage.playerPrefsManage.gameStartsNumber++;
            ballGameManage.playerPrefsManage.dailyGameStartsNumber++;
            ballGameManage.names = null;
            ballGameManage.ResetData();
            ballGameManage.isPause = true;
            ballGameManage.isAwardBoxFullGetNewBox = false;
            hallModelMgr.OnStartCreateCtr();
            ballGameManage.playerPrefsManage.gameStartNum++;
            // Gravity points down with the magnitude from ballData; a value of 20 gives (0, -20,
            // 0), and OnBackBtn restores -9.8.
            Physics.gravity = new Vector3(0, -ballGameManage.ballData.gravity, 0);
            OnClose();
        }

        private void CreateAdditionUi()
        {
            // The game panel is opened first; only when the attribute panel closes does it get
            // OnReadyGo and the attribute display. The null check skips this if the game panel is
            // already destroyed.
            var ui = ballGameManage.CreateUIPanel<UIBallGame>(BallConst.UIBallGame, true);
            ballGameManage
                .CreateUIPanel<UIAdditionAttribute>(
                    BallConst.UIAdditionAttribute, true).OnCloseCall =
                delegate
                {
                    if (ui == null) return;
                    ui.OnReadyGo();
                    ballGameManage.CreateUIPanel(BallConst.UIAttributeShow, true);
                };
        }

        private void OnSendGameStartMessage()
        {
            ballGameManage.iCMgr.SendEvent("play", IcSdkEnum.All);
            // Only promotion games send a tier event, tiers below Gold send none, and Diamond,
            // Master and Challenger share one event name.
            if (ballGameManage.gameModeTypeEnum != GameModeTypeEnum.Promotion)
                return;
            switch (ballGameManage.danGradingNum)
            {
                case (int)DanGradingEnum.Gold:
                    ballGameManage.iCMgr.SendEvent("GoldChallenge", IcSdkEnum.All);
                    break;
                case (int)DanGradingEnum.Platnum:
                    ballGameManage.iCMgr.SendEvent("PlatinumChallenge", IcSdkEnum.All);
                    break;
                case (int)DanGradingEnum.Diamond:
                case (int)DanGradingEnum.Master:
                case (int)DanGradingEnum.Challenger:
                    ballGameManage.iCMgr.SendEvent("DiamondChallenge", IcSdkEnum.All);
                    break;
            }
        }

        private void OnClose()
        {
            Close();
            // Drops the manager's back-reference after closing.
            ballGameManage.uiBallHall = null;
        }

        private void OnDrop(BaseEventData baseEvent)
        {
            // Turns the preview about the up axis by -5° per unit of horizontal mouse movement; an
            // axis value of 2 gives -10°.
            hallModelMgr.showModelObj.transform.Rotate(Input.GetAxis("Mouse X") * -5 * Vector3.up);
        }

        private void OnBackBtn()
        {
            // When running as the lone small game, back quits the application instead of returning
            // to the main hall.
            if (FenraTra.Instance.JustSmallGame)
            {
                Application.Quit();
                return;
            }

            // Resets to the standard gravity before switching away, undoing the value GameStart
            // sets.
            Physics.gravity = new Vector3(0, -9.8f, 0);
            Close();
            FenraTra.Instance.GameCenter.SwitchGame("Hall");
        }

        /// <summary>
        /// Hides UIBase.Close for calls inside this class; it runs the base close and then destroys
        /// both preview objects made in InitHallModelMgr.
        /// </summary>
        private void Close()
        {
            base.Close();
            Destroy(hallModelMgr.showModelObj);
            Destroy(hallModelMgr.gameObject);
        }
    }
}
