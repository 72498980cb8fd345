/*
 * Builds the row of award boxes in the ball hall from the player's saved boxes, and moves the
 * guidance finger over them. Start either hides the whole box area and moves the start button, or
 * calls InitBox. InitBox spawns one SingleAwardBox for each owned slot index, works out each box's
 * starting status from the saved countdown flags, and then points the finger at a box.
 * singleAwardBoxs and nowGuidanceAwardBox are shared with ShowGuidanceFingerMake and
 * HideGuidanceFingerMake. While nowGuidanceAwardBox is set, Show does nothing, so Hide must run
 * before Show can pick a new target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class AwardBoxMgr : MonoBehaviour
    {
        /// <summary>
        /// Resolved through the global data center on every access, so it returns whatever
        /// GameMainBall is registered under BallConst.key at that moment.
        /// </summary>
        private BallGameManage ballGameManage => Pelvevan.Main.FenraTra.Instance.DataCenter
            .Get<GameMainBall>(BallConst.key)
            .ballGameManage;

        [SerializeField] private GameObject boxAwardBackObj;
        /// <summary>
        /// Slot anchors, indexed by the saved award box index; every index returned by
        /// GetOwnAwardBoxIndexs must be within this list's range.
        /// </summary>
        public List<GameObject> awardBoxLocations;

        /// <summary>
        /// Filled by InitBox in the order the saved indexes are returned; Start's hidden branch
        /// never creates it.
        /// </summary>
        [System.NonSerialized] public List<SingleAwardBox> singleAwardBoxs;

        /// <summary>
        /// The box the finger currently points at; null means no target, which is the only case
        /// where ShowGuidanceFingerMake picks one.
        /// </summary>
        [System.NonSerialized] public SingleAwardBox nowGuidanceAwardBox;

        /// <summary>
        /// Set to true after the spawn loop in InitBox finishes, before any guidance is shown.
        /// </summary>
        private bool isInitCompleteBox = false;

        private void Start()
        {
            // When the saved preference says box locations are not shown, the backdrop is hidden
            // and the start button is placed at anchored (0, 100); InitBox is skipped, so no boxes
            // or finger are created.
            if (!ballGameManage.playerPrefsManage.isShowAwardBoxLocation)
            {
                boxAwardBackObj.gameObject.SetActive(false);

                RectTransform btnRect = ballGameManage.uiBallHall.gameStartBtn.GetComponent<RectTransform>();
                btnRect.anchoredPosition = new Vector2(0, 100);

                return;
            }

            InitBox();
        }

        //初始化宝箱
        private void InitBox()
        {
            singleAwardBoxs = new List<SingleAwardBox>();

            BallPlayerPrefsManage playerPrefsManage = ballGameManage.playerPrefsManage;


            //获取玩家拥有的默认宝箱索引
            foreach (var awardBoxIndex in playerPrefsManage.GetOwnAwardBoxIndexs())
            {
                // The saved index picks the slot; the slot's EmptyBox placeholder is hidden and
                // the new box is created under that slot.
                GameObject awardBoxLocation = awardBoxLocations[awardBoxIndex];

                SetAwardBoxLocationActive(awardBoxLocation, false);

                //实例化 宝箱
                SingleAwardBox singleAwardBox = ballGameManage.CreateGameObj(
                    BallConst.SingleAwardBox,
                    awardBoxLocation
                ).GetComponent<SingleAwardBox>();

                // .Value requires a saved box type for every owned index; a null here throws
                // InvalidOperationException.
                BoxData.BoxTypeEnum boxTypeEnum = playerPrefsManage.GetAwardBoxType(awardBoxIndex).Value;

                // UnLocked is the default; a box switches to CountDown only when the countdown
                // flag for its own type and slot is set, and a type outside the three cases stays
                // UnLocked.
                BoxData.BoxCurrentStatusEnum boxCurrentStatusEnum = BoxData.BoxCurrentStatusEnum.UnLocked;

                //初始化 宝箱状态
                switch (boxTypeEnum)
                {
                    case BoxData.BoxTypeEnum.Silver:
                        if (playerPrefsManage.GetSilverBoxIsCountDown(awardBoxIndex))
                        {
                            boxCurrentStatusEnum = BoxData.BoxCurrentStatusEnum.CountDown;
                        }

                        break;
                    case BoxData.BoxTypeEnum.Gold:
                        if (playerPrefsManage.GetGoldBoxIsCountDown(awardBoxIndex))
                        {
                            boxCurrentStatusEnum = BoxData.BoxCurrentStatusEnum.CountDown;
                        }

                        break;
                    case BoxData.BoxTypeEnum.Diamond:
                        if (playerPrefsManage.GetDiamondBoxIsCountDown(awardBoxIndex))
                        {
                            boxCurrentStatusEnum = BoxData.BoxCurrentStatusEnum.CountDown;
                        }

                        break;
                }

                // Added in loop order, so index 0 is the first owned slot returned by the prefs.
                singleAwardBoxs.Add(singleAwardBox);
                singleAwardBox.Init(boxTypeEnum,
                    boxCurrentStatusEnum,
                    awardBoxIndex);
            }

            isInitCompleteBox = true;

            // With no owned boxes there is nothing to point at, so both guidance paths are
            // skipped.
            if (singleAwardBoxs.Count == 0)
            {
                return;
            }

            //引导手指
            if (!ballGameManage.playerPrefsManage.isPlayedCompulsoryUnlockedBoxGuidance)
            {
                SingleAwardBox singleAwardBox = singleAwardBoxs[0];
                GameObject targetObj = singleAwardBox.gameObject;
                Button clickBtn = singleAwardBox.buyBtn;
                nowGuidanceAwardBox = singleAwardBox;
                ballGameManage.uiBallHall.guidanceFingerMgr.ShowCompulsoryGuidanceFingerMake(targetObj, clickBtn);
            }
            else
            {
                ShowGuidanceFingerMake();
            }
        }


        #region 引导手指

        public void ShowGuidanceFingerMake()
        {
            // Returns early when there are no boxes, when a target already exists, or before the
            // compulsory guidance has been played.
            if (singleAwardBoxs.Count == 0)
            {
                return;
            }

            if (nowGuidanceAwardBox != null)
            {
                return;
            }

            if (!ballGameManage.playerPrefsManage.isPlayedCompulsoryUnlockedBoxGuidance)
            {
                return;
            }


            int unlockedCount = 0;

            // Reads each box's FSM state id as a BoxCurrentStatusEnum, in list order; the first
            // AllowedOpen box is taken at once, and UnLocked boxes are counted.
            foreach (var singleAwardBox in singleAwardBoxs)
            {
                BoxData.BoxCurrentStatusEnum boxCurrentStatusEnum = (BoxData.BoxCurrentStatusEnum)
                    singleAwardBox.fsmBase.curState.GetStateID();

                if (boxCurrentStatusEnum == BoxData.BoxCurrentStatusEnum.AllowedOpen)
                {
                    nowGuidanceAwardBox = singleAwardBox;
                    break;
                }

                if (boxCurrentStatusEnum == BoxData.BoxCurrentStatusEnum.UnLocked)
                {
                    unlockedCount++;
                }
            }

            // When every box is UnLocked, the first box is chosen. Example: three boxes in
            // UnLocked, CountDown, UnLocked give 2 of 3 with no AllowedOpen box, so there is no
            // target and no finger.
            if (unlockedCount == singleAwardBoxs.Count)
            {
                nowGuidanceAwardBox = singleAwardBoxs[0];
            }

            if (nowGuidanceAwardBox == null)
            {
                return;
            }

            ballGameManage.uiBallHall.guidanceFingerMgr.ShowGuidanceFingerMake(nowGuidanceAwardBox.gameObject,
                nowGuidanceAwardBox.buyBtn);
        }

        /// <summary>
        /// Clears the target so the next ShowGuidanceFingerMake can choose again; does nothing when
        /// no target is set.
        /// </summary>
        public void HideGuidanceFingerMake()
        {
            if (nowGuidanceAwardBox == null)
            {
                return;
            }

            GameObject targetObj = nowGuidanceAwardBox.gameObject;

            ballGameManage.uiBallHall.guidanceFingerMgr.HideGuidanceFingerMake(targetObj);

            nowGuidanceAwardBox = null;
        }

        #endregion


        #region 宝箱

        /// <summary>
        /// The slot must have a child named EmptyBox; otherwise Find returns null and the call
        /// throws.
        /// </summary>
        public void SetAwardBoxLocationActive(GameObject awardBoxLocation, bool isActive)
        {
            awardBoxLocation.transform.Find("EmptyBox").gameObject.SetActive(isActive);
        }

        #endregion
    }
}
