/*
 * Promotion-mode HUD. It counts down promotedCountDownTime minutes and shows kills against
 * promotedKillNum along with the current ranking. When the kill target is reached, the success
 * flag is set once and a banner appears, then fades after 2 s. At the deadline the game pauses and
 * GameOver receives the success flag.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
	public class UIBallGamePromotionEvent : MonoBehaviour, IuiBallGameMode
	{
		private bool isSuccessfulPromotion;

		private DateTime promotedCountDownTime;

		[SerializeField]
		private GameObject achieveImageObj;
		[SerializeField]
		private GameObject successfullyImageObj;

		[SerializeField]
		private Text countDownText;
		[SerializeField]
		private Text currentKillText;
		[SerializeField]
		private Text promotedRankingText;

		private BallGameManage ballGameManage
		{
			get
			{
				return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
			}
		}

		public void Init()
		{
			currentKillText.text = $"0/{ballGameManage.ballData.promotedKillNum}";
			promotedRankingText.text = "0";
			countDownText.text = "--:--";
		}

		public void GameStart()
		{
			promotedCountDownTime = DateTime.Now.AddMinutes(ballGameManage.ballData.promotedCountDownTime);
		}

		/// <summary>
		/// As in Award mode, Substring(3, 5) turns hh:mm:ss.fffffff into mm:ss. For example,
		/// 00:01:07.5 shows "01:07".
		/// </summary>
		public void UpdateCountDownText()
		{
			//倒计时结束  游戏结算
			if (promotedCountDownTime > DateTime.Now)
			{
				var timeSpan = (promotedCountDownTime - DateTime.Now);
				countDownText.text = timeSpan.ToString().Substring(3, 5);
				return;
			}

			countDownText.text = "00:00";
			ballGameManage.isPause = true;
			ballGameManage.ballPlayerInput.GameOver(isSuccessfulPromotion);

		}

		/// <summary>
		/// The target counts as reached only when killNum equals promotedKillNum. With a target of
		/// 10, the call at 10 sets the flag and shows "10/10". Later calls return early, so the
		/// text stays at "10/10".
		/// </summary>
		public void UpdateKillText(int killNum)
		{
			//只算一回
			if (isSuccessfulPromotion)
			{
				return;
			}

			//通过了达标
			if (killNum == ballGameManage.ballData.promotedKillNum)
			{
				isSuccessfulPromotion = true;
				achieveImageObj.gameObject.SetActive(true);
				successfullyImageObj.gameObject.SetActive(true);
				// After 2 s the banner's Animator plays "PlayBackwards". OnDestroy cancels this
				// call if the panel goes away first.
				Invoke("HideSuccessfullyImage", 2f);
			}

			currentKillText.text = $"{killNum}/<color=white>{ballGameManage.ballData.promotedKillNum}</color>";
		}

		public void UpdateGoldText(int goldNum)
		{

		}

		public void UpdateDiamondText(int diamondNum)
		{

		}

		public void UpdateRankingText(int rankingNum)
		{
			promotedRankingText.text = rankingNum.ToString();
		}

		private void HideSuccessfullyImage()
		{
			successfullyImageObj.GetComponent<Animator>().Play("PlayBackwards");
		}

		private void OnDestroy()
		{
			CancelInvoke("HideSuccessfullyImage");
		}
	}
}
