/*
 * Award-mode HUD. It shows gold and diamonds as rolling numbers and a countdown of
 * ballData.awardCountDownTime minutes; when the countdown runs out, the match ends as a win. Kill
 * and ranking updates are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PrireLor.UI;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
	public class UIBallGameAward : MonoBehaviour, IuiBallGameMode
	{
		private int nowGoldNum;
		private int nowDiamondNum;
		[SerializeField]
		private Text goldText;
		[SerializeField]
		private Text diamondText;
		[SerializeField]
		private Text countDownText;

		private DateTime awardCountDownTime;

		private BallGameManage ballGameManage
		{
			get
			{
				return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
			}
		}

		public void Init()
		{
			goldText.text = "0";
			diamondText.text = "0";
			countDownText.text = "--:--";
		}

		public void GameStart()
		{
			awardCountDownTime = DateTime.Now.AddMinutes(ballGameManage.ballData.awardCountDownTime);
		}

		/// <summary>
		/// The default TimeSpan format is hh:mm:ss.fffffff, so Substring(3, 5) keeps mm:ss. For
		/// example, 00:04:59.1234567 becomes "04:59". At the deadline the game is paused before
		/// GameOver(true) is called.
		/// </summary>
		public void UpdateCountDownText()
		{
			//倒计时结束  游戏结算
			if (awardCountDownTime > DateTime.Now)
			{
				var timeSpan = (awardCountDownTime - DateTime.Now);
				countDownText.text = timeSpan.ToString().Substring(3, 5);
				return;
			}

			countDownText.text = "00:00";
			ballGameManage.isPause = true;
			ballGameManage.ballPlayerInput.GameOver(true);
		}

		public void UpdateKillText(int killNum)
		{

		}

		/// <summary>
		/// Rolls from the last shown value to the new one over 0.4 s, then remembers the new value
		/// as the next starting point.
		/// </summary>
		public void UpdateGoldText(int newGoldNum)
		{
			BallDotweenManage.DigitalScroll(goldText, nowGoldNum, newGoldNum, 0.4f);
			nowGoldNum = newGoldNum;
		}

		public void UpdateDiamondText(int newDiamondNum)
		{
			BallDotweenManage.DigitalScroll(diamondText, nowDiamondNum, newDiamondNum, 0.4f);
			nowDiamondNum = newDiamondNum;
		}

		public void UpdateRankingText(int rankingNum)
		{

		}
	}
}
