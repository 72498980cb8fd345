/*
 * Ordinary-mode HUD without a timer: kills are set directly and gold rolls from the last shown
 * value over 0.4 s. Countdown, diamond and ranking updates do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PrireLor.UI;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
	public class UIBallGameOrdinary : MonoBehaviour, IuiBallGameMode
	{
		private int nowGoldNum;

		[SerializeField]
		private Text killText;
		[SerializeField]
		private Text goldText;



		public void Init()
		{
			killText.text = "0";
			goldText.text = "0";
		}

		public void GameStart()
		{

		}

		public void UpdateCountDownText()
		{

		}

		public void UpdateKillText(int killNum)
		{
			killText.text = killNum.ToString();
		}

		public void UpdateGoldText(int newGoldNum)
		{
			BallDotweenManage.DigitalScroll(goldText, nowGoldNum, newGoldNum, 0.4f);
			nowGoldNum = newGoldNum;
		}

		public void UpdateDiamondText(int diamondNum)
		{

		}

		public void UpdateRankingText(int rankingNum)
		{

		}
	}
}
