/*
 * Result screen shown after a ball match. Start reads the player's data system and decides whether
 * the match was a win. It then fills the trophy, kill, diamond and gold displays, wires the
 * buttons, and queues the dan-grading change animation. Gold and diamonds are credited only in
 * OnContinueBtn, either directly or after a rewarded ad has tripled addGoldNum. That method then
 * destroys the match scene, closes all windows and opens the ball hall. Rewarded and interstitial
 * ads are loaded in InitBtn, and an interstitial may also play right away from Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PrireLor.UI;
using Pelvevan.Main;
using DG.Tweening;
using PrireLor.AD;

namespace Pelvevan.BallColliderBall
{
	public class UIBallFinish : UIBase
	{
		[SerializeField]
		private Image challengeTrophyImage;
		[SerializeField]
		private Image auraImage;
		[SerializeField]
		private Text multipleAddGoldText;
		[SerializeField]
		private Text goldNumText;
		[SerializeField]
		private Text killNumText;
		[SerializeField]
		private Text diamondNumText;
		[SerializeField]
		private Button continueBtn;
		[SerializeField]
		private GameObject adBtnObj;
		[SerializeField]
		private Button hintShowBtn;

		[SerializeField]
		private List<Sprite> trophySprites;

		[SerializeField]
		private List<Sprite> auraSprites;

		[SerializeField]
		private Image challengeImage;
		[SerializeField]
		private Text rankingText;
		[SerializeField]
		private Image rankingImage;

		private BallDataSystem ballDataSystem;
		private bool isWin;
		private bool isPromotedLevel;


		private BallGameManage ballGameManage
		{
			get
			{
				return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
			}
		}

		private void Start()
		{
			ballDataSystem = ballGameManage.ballPlayerInput.dataSystem;
			// isPromotedLevel must be set before GetIsWin, InitTrophyImage and InitAuraImage run,
			// because all three read it.
			isPromotedLevel = ballGameManage.gameModeTypeEnum == GameModeTypeEnum.Promotion;
			isWin = GetIsWin();

			challengeImage.gameObject.SetActive(isPromotedLevel);
			InitTrophyImage();
			InitKillText();
			InitDiamondText();
			InitBtn();
			InitGoldNumText();
			PlayDanAnim(1.05f, true);
			InitAuraImage();
			ballGameManage.isBureauAddGold = ballDataSystem.addGoldNum > 0;

			if (ballGameManage.adManage.IsInterstitialLoaded)
			{
				var gameStarts = ballGameManage.playerPrefsManage.dailyGameStartsNumber;

				// Plays on the third, fifth, seventh and later odd game starts of the day. For
				// example, 3 plays, while 2 and 4 do not.
				if (gameStarts > 2 && gameStarts % 2 == 1)
				{
					ballGameManage.adManage.InterstitialResult = InterstitialResult_2times;
					ballGameManage.adManage.Play((int)ADCenter.enAdType.Interstitial);
				}
			}
		}

		private bool GetIsWin()
		{
			if (isPromotedLevel)
			{
				return ballGameManage.ballPlayerInput.dataSystem.killNum >= ballGameManage.ballData.promotedKillNum;
			}
			else
			{
				return ballGameManage.ballPlayerInput.dataSystem.ranking <= 3;
			}
		}

		/// <summary>
		/// Input is blocked by disabling the event system while the animation runs. Each branch
		/// turns it back on, either directly or through the callback of the panel it opens. An
		/// unchanged grading only shows the not-altered animation.
		/// </summary>
		private void PlayDanAnim(float delayTime, bool isOpenProtectDan)
		{
			ballGameManage.eventSystem.gameObject.SetActive(false);
			var oldDanGrading = ballGameManage.oldDanGradingReplaceNum;
			var nowDanGrading = ballGameManage.playerPrefsManage.danGradingReplaceNum;

			StartCoroutine(Tool.DelayFunction(delayTime, () =>
			{
				if (oldDanGrading == nowDanGrading)
				{
					var uiDanNotAlterAnim = ballGameManage.CreateUIPanel<UIDanNotAlterAnim>(BallConst.UIDanNotAlterAnim);
					uiDanNotAlterAnim.Init(() =>
					{
						ballGameManage.eventSystem.gameObject.SetActive(true);
					});
					return;
				}

				// Suppose the player dropped from a grading whose starNum is 0 and
				// isOpenProtectDan is true. The protect panel appears first, with input restored.
				// Closing it reruns PlayDanAnim after 0.2 s with isOpenProtectDan false, so the
				// second pass reaches the alter animation.
				var danData = Tool.GetDanGradingData(oldDanGrading);

				//降段位了  并且 降段位前是保护期 并且 允许打开保护段位期界面
				if (nowDanGrading < oldDanGrading && danData.starNum == 0 && isOpenProtectDan)
				{
					ballGameManage.eventSystem.gameObject.SetActive(true);
					var protectDanUI = ballGameManage.CreateUIPanel<UIProtectDan>(BallConst.UIProtectDan);
					protectDanUI.OnCloseCall = () =>
					{
						PlayDanAnim(0.2f, false);
					};
					return;
				}

				var danAlterAnim = ballGameManage.CreateUIPanel<UIDanAlterAnim>(BallConst.UIDanAlterAnim);
				danAlterAnim.Init(() =>
				{
					ballGameManage.eventSystem.gameObject.SetActive(true);
				});
			}));
		}

		private void InitDiamondText()
		{
			if (ballGameManage.gameModeTypeEnum != GameModeTypeEnum.Award)
			{
				diamondNumText.transform.parent.gameObject.SetActive(false);
				return;
			}

			diamondNumText.text = ballDataSystem.addDiamondNum.ToString();

		}

		/// <summary>
		/// A win uses auraSprites[0] and a promotion loss uses auraSprites[1]. An Ordinary or Award
		/// loss leaves the aura image untouched.
		/// </summary>
		private void InitAuraImage()
		{
			Sprite auraSprite;

			if (isWin)
			{
				auraSprite = auraSprites[0];
			}
			else
			{
				auraSprite = isPromotedLevel ? auraSprites[1] : null;
			}

			if (auraSprite == null)
			{
				return;
			}

			auraImage.sprite = auraSprite;
			auraImage.gameObject.SetActive(true);
		}

		/// <summary>
		/// Ranks 1–3 on a win use trophySprites 0–2; otherwise a text is shown, e.g. a promotion
		/// win at rank 5 shows "NO.5". In promotion mode the challenge trophy uses indexes 3–6,
		/// chosen by language and result. Any language other than Chinese or English throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private void InitTrophyImage()
		{
			if (isWin && ballDataSystem.ranking <= 3)
			{
				Sprite trophySprite = null;
				switch (ballDataSystem.ranking)
				{
					case 1:
						trophySprite = trophySprites[0];
						break;
					case 2:
						trophySprite = trophySprites[1];
						break;
					case 3:
						trophySprite = trophySprites[2];
						break;
					default:
						break;
				}

				rankingImage.sprite = trophySprite;
				rankingImage.gameObject.SetActive(true);
			}
			else
			{
				rankingText.text = $"NO.{ballDataSystem.ranking}";

				rankingText.gameObject.SetActive(true);

			}

			if (!isPromotedLevel)
			{
				return;
			}

			Sprite sprite;
			switch (GameToolkit.Localization.Localization.Instance.CurrentLanguage)
			{
				case SystemLanguage.Chinese:
					sprite = isWin ? trophySprites[5] : trophySprites[6];
					break;
				case SystemLanguage.English:
					sprite = isWin ? trophySprites[3] : trophySprites[4];
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			challengeTrophyImage.sprite = sprite;
			challengeTrophyImage.gameObject.SetActive(true);
		}

		private void InitGoldNumText()
		{
			var addGoldNum = ballDataSystem.addGoldNum;

			goldNumText.text = addGoldNum.ToString();
			// Previews the ad reward. For example, addGoldNum 40 shows 40 and 120.
			multipleAddGoldText.text = (addGoldNum * 3).ToString();
		}

		private void InitKillText()
		{
			if (ballGameManage.gameModeTypeEnum == GameModeTypeEnum.Award)
			{
				killNumText.transform.parent.gameObject.SetActive(false);
				return;
			}

			killNumText.text = ballDataSystem.killNum.ToString();
		}

		/// <summary>
		/// With no gold earned, the ad button is hidden. The continue button starts invisible and
		/// its alpha tweens to 1 over 1 s after a 2 s delay.
		/// </summary>
		private void InitBtn()
		{
			if (ballDataSystem.addGoldNum == 0)
			{
				adBtnObj.gameObject.SetActive(false);
			}
			else
			{
				adBtnObj.GetComponentInChildren<Button>().onClick.AddListener(OnAdBtn);
			}

			hintShowBtn.onClick.AddListener(OnHintShowBtn);
			continueBtn.onClick.AddListener(OnContinueBtn);
			var continueCanvasGroup = continueBtn.GetComponentInParent<CanvasGroup>();
			continueCanvasGroup.alpha = 0;
			DOTween.To(() => continueCanvasGroup.alpha, x => continueCanvasGroup.alpha = x, 1, 1).SetDelay(2);

			ballGameManage.adManage.Load((int)ADCenter.enAdType.Rewarded);
			ballGameManage.adManage.Load((int)ADCenter.enAdType.Interstitial);
		}

		private void OnHintShowBtn()
		{
			ballGameManage.uiHintManage.ShowHintPanel(UIHintPanel.HintTextEnum.TouchCoinsWillPickIt);
		}

		/// <summary>
		/// RewardedResult also reaches this method after tripling addGoldNum, so the tripled amount
		/// is credited once.
		/// </summary>
		private void OnContinueBtn()
		{
			ballGameManage.iCMgr.SendEvent("freeReward", InformationCollection.IcSdkEnum.WGR);
			ballGameManage.iCMgr.SendEvent("tryagain", InformationCollection.IcSdkEnum.All);
			ballGameManage.playerPrefsManage.Gold += ballDataSystem.addGoldNum;
			ballGameManage.playerPrefsManage.Diamond += ballDataSystem.addDiamondNum;

			Destroy(ballGameManage.gameScene.gameObject);
			ballGameManage.gameMainBall.WinMgr.CloseAll(false);

			ballGameManage.CreateUIPanel(BallConst.UIBallHall);
		}

		/// <summary>
		/// If the rewarded ad isn't loaded, a hint is shown instead. Otherwise the result callback
		/// is assigned before Play.
		/// </summary>
		private void OnAdBtn()
		{
			ballGameManage.iCMgr.SendEvent("three", InformationCollection.IcSdkEnum.All);
			var adManage = ballGameManage.adManage;

			if (!adManage.IsRewardedLoaded)
			{
				ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.AdIsntReadyYet);
				return;
			}

			adManage.RewardedResult = RewardedResult;
			adManage.Play((int)ADCenter.enAdType.Rewarded);
		}

		/// <summary>
		/// Ignores a false result. On success it sends the event, stamps adInterstitialTagTime and
		/// counts the view.
		/// </summary>
		private void InterstitialResult_2minutes(bool b)
		{
			if (!b)
			{
				return;
			}

			ballGameManage.iCMgr.SendEvent("ad_2minutes", InformationCollection.IcSdkEnum.All);
			ballGameManage.adInterstitialTagTime = DateTime.Now;
			ballGameManage.playerPrefsManage.allWatchAdNum++;
			ballGameManage.playerPrefsManage.dailyWatchAdNumber++;
		}

		/// <summary>
		/// Ignores a false result; a completed interstitial is counted in both watch totals.
		/// </summary>
		private void InterstitialResult_2times(bool b)
		{
			if (!b)
			{
				return;
			}

			ballGameManage.iCMgr.SendEvent("ad_2times", InformationCollection.IcSdkEnum.All);
			ballGameManage.playerPrefsManage.allWatchAdNum++;
			ballGameManage.playerPrefsManage.dailyWatchAdNumber++;
		}

		private void RewardedResult(bool b)
		{
			if (!b)
			{
				return;
			}

			ballGameManage.iCMgr.SendEvent("vedioReward", InformationCollection.IcSdkEnum.WGR);
			// The tripling must happen before OnContinueBtn, which reads addGoldNum when
			// crediting.
			ballDataSystem.addGoldNum *= 3;
			OnContinueBtn();
			ballGameManage.playerPrefsManage.allWatchAdNum++;
			ballGameManage.playerPrefsManage.dailyWatchAdNumber++;
		}
	}
}
