/*
 * The daily sign-in view inside the sign-in panel: the sign button pays the reward of the next
 * day of the week once a calendar day (gold, else diamonds), and writes SignData, the time of the
 * last sign-in, which the hall and RemindMgr read (in the current culture's format, as they parse it).
 */
using System;
using System.Collections.Generic;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class SignView : MonoBehaviour
    {
        private const string SIGN = "SignData";
        private const string SIGN_DAYS = "SignDays";

        [SerializeField] private Button signBtn;
        [SerializeField] private List<Text> dayTexts;
        [SerializeField] private List<GameObject> signedObjs;
        /// <summary>
        /// These are the rewards for a seven-day cycle, by index. A day with 0 gold pays
        /// dayDiamonds at the same index, so dayDiamonds must be at least as long as dayGolds.
        /// </summary>
        [SerializeField] private List<int> dayGolds = new List<int> { 100, 200, 300, 400, 500, 0, 1000 };
        [SerializeField] private List<int> dayDiamonds = new List<int> { 0, 0, 0, 0, 0, 20, 0 };

        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        public bool IsSameDay(DateTime a, DateTime b)
        {
            return a.Date == b.Date;
        }

        /// <summary>
        /// With no saved key, the text of DateTime.MinValue is parsed, so a new player counts as
        /// not signed in today.
        /// </summary>
        private DateTime signData => DateTime.Parse(PlayerPrefs.GetString(SIGN, DateTime.MinValue.ToString()));

        private void Start()
        {
            signBtn.onClick.AddListener(OnSignBtn);
            UpdateView();
        }

        private void OnSignBtn()
        {
            // Only one sign-in is allowed per local calendar date, even if the button is enabled
            // again.
            if (IsSameDay(signData, DateTime.Now)) return;

            int signDays = PlayerPrefs.GetInt(SIGN_DAYS);
            // The total count of sign-ins wraps over the cycle: the eighth sign-in (signDays 7)
            // pays day index 0 again.
            int day = signDays % dayGolds.Count;
            var playerPrefsManage = ballGameManage.playerPrefsManage;
            if (dayGolds[day] != 0)
            {
                playerPrefsManage.Gold += dayGolds[day];
                BallDotweenManage.PlayHallAddGoldAnim(signBtn.transform.position);
            }
            else
            {
                playerPrefsManage.Diamond += dayDiamonds[day];
                BallDotweenManage.PlayHallAddDiamondAnim(signBtn.transform.position);
            }

            // The count and the time are saved after the reward is paid. UpdateView then disables
            // the button for the rest of the day.
            PlayerPrefs.SetInt(SIGN_DAYS, signDays + 1);
            PlayerPrefs.SetString(SIGN, DateTime.Now.ToString());
            UpdateView();
        }

        private void UpdateView()
        {
            int signDays = PlayerPrefs.GetInt(SIGN_DAYS);
            bool signedToday = IsSameDay(signData, DateTime.Now);
            // This is the number of days of the current cycle already signed, and it lights that
            // many signedObjs.
            int weekDays = signDays % dayGolds.Count;
            // After the seventh sign-in, signDays % 7 is 0, which would show an empty week. For
            // the rest of that day, all seven days stay marked.
            if (signedToday && weekDays == 0 && signDays > 0) weekDays = dayGolds.Count;
            for (int i = 0; i < dayGolds.Count; i++)
            {
                // Diamond days show their diamond amount. The bounds checks skip indexes that have
                // no text or marker.
                if (i < dayTexts.Count) dayTexts[i].text = dayGolds[i] != 0 ? dayGolds[i].ToString() : dayDiamonds[i].ToString();
                if (i < signedObjs.Count) signedObjs[i].SetActive(i < weekDays);
            }
            signBtn.interactable = !signedToday;
        }
    }
}
