/*
 * Hall button that collects accumulated online-reward gold. It shows the pending amount, pulses
 * when the amount is nonzero, drives a fill mask from the game manager's online timer, and on
 * click moves the amount into the player's gold. Amount changes arrive through
 * playerPrefsManage.OnlineChangeAwardGoldAction, which is subscribed in Start and removed in
 * OnDestroy. The button is active only while the gold upgrade level is nonzero.
 */
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// 大厅在线奖励金币部分的控制
    /// </summary>
    public class OnLineAwardGold : MonoBehaviour
    {
        //------------------------------组件------------------------------
        public Image shadowImage;
        Button onLineAwardGoldBtn;
        Text onLineAwardGoldText;
        Animator animator;

        //------------------------------属性------------------------------
        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        private BallPlayerPrefsManage playerPrefsManage => ballGameManage.playerPrefsManage;

        //------------------------------方法------------------------------
        void Start()
        {
            InitBtn();
            animator = GetComponent<Animator>();
            // Takes the first Text under this object, so the amount label must be the first Text
            // in the hierarchy.
            onLineAwardGoldText = GetComponentInChildren<Text>();
            UpdateOnLineAwardGoldBtnStatus();

            UpdateOnLineAwardGoldText(playerPrefsManage.onlineAwardGold);
            playerPrefsManage.OnlineChangeAwardGoldAction += UpdateOnLineAwardGoldText;
        }

        /// <summary>
        /// 更新阴影遮罩数值
        /// </summary>
        void UpdateShadowImageStatus()
        {
            // The timer is scaled against 10: a value of 4 gives a fill of 0.6, and at 10 or more
            // the fill clamps to 0.
            shadowImage.fillAmount = 1 - ballGameManage.onLineAwardGoldTime / 10f;
        }

        void Update()
        {
            UpdateShadowImageStatus();
        }

        void UpdateOnLineAwardGoldText(int num)
        {
            onLineAwardGoldText.text = num.ToString();
            if (num != 0)
            {
                // Replays the pulse animation on every nonzero update; a zero amount leaves the
                // animator in whatever state it is in.
                animator.Play("OnLineAwardGoldBtnAnimation");
            }
        }

        void InitBtn()
        {
            onLineAwardGoldBtn = GetComponent<Button>();
            onLineAwardGoldBtn.onClick.AddListener(OnOnlineAwardGoldBtn);
        }

        public void UpdateOnLineAwardGoldBtnStatus()
        {
            gameObject.SetActive(playerPrefsManage.selfGoldUpgradeLevel != 0);
        }

        void OnOnlineAwardGoldBtn()
        {
            // Nothing to collect at zero, so no event is sent and no animation plays.
            if (playerPrefsManage.onlineAwardGold == 0) return;
            ballGameManage.iCMgr.SendEvent("online_button", InformationCollection.IcSdkEnum.All);
            playerPrefsManage.Gold += playerPrefsManage.onlineAwardGold;
            // Cleared after adding, so the same amount cannot be collected twice.
            playerPrefsManage.onlineAwardGold = 0;
            BallDotweenManage.PlayHallAddGoldAnim(transform.position);
        }

        void OnDestroy()
        {
            playerPrefsManage.OnlineChangeAwardGoldAction -= UpdateOnLineAwardGoldText;
        }
    }
}
