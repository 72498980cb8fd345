/*
 * In-match HUD. Start registers this panel with ballGameManage and creates the mode panel (an
 * IuiBallGameMode) for the current game mode. The kill, gold, diamond, ranking and countdown
 * updates are all forwarded to that mode panel. OnReadyGo plays the ready-go animation, and 1.4 s
 * later GameStart unpauses the game and starts the mode's clock. From then on, Update calls the
 * mode's countdown refresh every frame while the game is not paused. The panel also owns the
 * floating name-and-dan labels, which are keyed in uiNameDict and destroyed on close, and the
 * kill-streak effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PrireLor.UI;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
	public class UIBallGame : UIBase
	{
		private Dictionary<int, RectTransform> uiNameDict = new Dictionary<int, RectTransform>();
		public Button backBtn;
		private List<Text> names;
		[SerializeField]
		private Sprite[] killSprites;
		[SerializeField]
		private Animator ready_Go_Animator;

		private GameObject killEffectObj;
		private GameObject killScreenEffectObj;
		private IuiBallGameMode iuiBallGameMode;

        public Text speedText;

        private BallGameManage ballGameManage
		{
			get
			{
				return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
			}
		}

		private GameObject _uiNamesParent;
		/// <summary>
		/// Falls back to GameObject.Find("UiNameCanvas") whenever _uiNamesParent is unset.
		/// </summary>
		private GameObject uiNamesParent
		{
			get
			{
				if (!_uiNamesParent)
				{
					return GameObject.Find("UiNameCanvas");
				}

				return _uiNamesParent;
			}
		}

		private void Start()
		{
			ballGameManage.uiBallGame = this;
			InitBtn();
			InitIuiBallGameMode();
		}

		/// <summary>
		/// An unknown mode throws. The new mode panel is moved to this panel's sibling index, which
		/// puts it just before this panel when both share a parent.
		/// </summary>
		private void InitIuiBallGameMode()
		{
			string prefabPath;
			switch (ballGameManage.gameModeTypeEnum)
			{
				case GameModeTypeEnum.Ordinary:
					prefabPath = BallConst.UIBallGameOrdinary;
					break;
				case GameModeTypeEnum.Promotion:
					prefabPath = BallConst.UIBallGamePromotionEvent;
					break;
				case GameModeTypeEnum.Award:
					prefabPath = BallConst.UIBallGameAward;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			var modeTransform = ballGameManage.CreateUIPanel<Transform>(prefabPath);

			modeTransform.SetSiblingIndex(this.transform.GetSiblingIndex());
			iuiBallGameMode = modeTransform.GetComponent<IuiBallGameMode>();
			iuiBallGameMode.Init();
		}

		public void OnReadyGo()
		{
			Invoke("GameStart", 1.4f);
			ready_Go_Animator.enabled = true;
			ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.ReadyGo);
		}

		/// <summary>
		/// The obstacle counter drops only outside Award mode and once gameStartNum has reached 5.
		/// </summary>
		private void GameStart()
		{
			ballGameManage.isPause = false;

			if (ballGameManage.gameModeTypeEnum != GameModeTypeEnum.Award && ballGameManage.playerPrefsManage.gameStartNum >= 5)
			{
				ballGameManage.taskTimeLimitManage.taskTimeLimitObstacles--;
			}

			iuiBallGameMode.GameStart();
		}

		/// <summary>
		/// Labels destroyed elsewhere compare equal to null under Unity and are skipped.
		/// </summary>
		public override void OnClose()
		{
			base.OnClose();

			foreach (var item in uiNameDict)
			{
				if (item.Value == null)
				{
					continue;
				}
				Destroy(item.Value.gameObject);
			}
		}

		private void InitBtn()
		{
			backBtn.onClick.AddListener(OnBackBtn);
		}
		/// <summary>
		/// When a mode sets isPause at its deadline, Update stops calling it, so its game-over step
		/// runs once.
		/// </summary>
		private void Update()
		{
			if (ballGameManage.isPause)
			{
				return;
			}

			iuiBallGameMode.UpdateCountDownText();
		}

		/// <summary>
		/// In JustSmallGame mode, the ball hall is rebuilt in place. Otherwise the game is paused,
		/// play switches to the "Hall" game, and gravity is reset to -9.8 on Y.
		/// </summary>
		private void OnBackBtn()
		{
			ballGameManage.audioSourceManage.StopAudio();
			ballGameManage.taskTimeLimitManage.SetEndState();

			if (FenraTra.Instance.JustSmallGame)
			{
				Destroy(ballGameManage.gameScene.gameObject);
				ballGameManage.gameMainBall.WinMgr.CloseAll(false);
				ballGameManage.gameMainBall.WinMgr.CreateUIByPath(BallConst.UIBallHall);
				return;
			}

			FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage.isPause = true;

			FenraTra.Instance.GameCenter.SwitchGame("Hall");
			Physics.gravity = new Vector3(0, -9.8f, 0);
		}

		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for a key never passed to
		/// SetUiNameAndDanDict; the same applies to UpdateUiNamePos.
		/// </summary>
		public GameObject GetUiNameObj(int key)
		{
			return uiNameDict[key].gameObject;
		}

		/// <summary>
		/// Labels scale up on screens taller than 1366 px; for example, a height of 2048 gives
		/// about 1.5. Shorter screens keep the prefab scale.
		/// </summary>
		public void SetUiNameAndDanDict(int key, string name, int danGradingReplaceNum)
		{
			var uiNameDanObj = ballGameManage.CreateGameObj(BallConst.UINameAndDan, uiNamesParent);
			uiNameDanObj.GetComponent<UINameAndDan>().Init(name, danGradingReplaceNum);

			if (Screen.height > 1366)
			{
				var scale = Screen.height / 1366f;
				uiNameDanObj.transform.localScale = Vector3.one * scale;
			}

			uiNameDanObj.gameObject.SetActive(true);
			uiNameDict[key] = uiNameDanObj.GetComponent<RectTransform>();
		}

		public void UpdateKillText(int kill)
		{
			iuiBallGameMode.UpdateKillText(kill);
		}

		public void UpdateGoldText(int gold)
		{
			iuiBallGameMode.UpdateGoldText(gold);
		}

		public void UpdateDiamondText(int diamond)
		{
			iuiBallGameMode.UpdateDiamondText(diamond);
		}

		public void UpdateRankingText(int ranking)
		{
			iuiBallGameMode.UpdateRankingText(ranking);
		}

		/// <summary>
		/// The previous effect is always replaced. Streaks up to 3 use level 1 and 4–6 use level 2,
		/// and both of these remove the screen effect. A streak of 7 or more uses level 3 and
		/// creates the screen effect only if it is absent, so it stays for the whole streak.
		/// </summary>
		public void PlayContinuousKillUiAnim(int kill)
		{
			if (killEffectObj != null)
			{
				Destroy(killEffectObj);
			}

			if (kill <= 3)
			{
				if (killScreenEffectObj != null)
				{
					Destroy(killScreenEffectObj);
				}

				killEffectObj = ballGameManage.CreateGameObj(BallConst.Effect_UI_Kill_Level_1, gameObject);
			}
			else if (kill <= 6)
			{
				if (killScreenEffectObj != null)
				{
					Destroy(killScreenEffectObj);
				}

				killEffectObj = ballGameManage.CreateGameObj(BallConst.Effect_UI_Kill_Level_2, gameObject);
			}
			else
			{
				killEffectObj = ballGameManage.CreateGameObj(BallConst.Effect_UI_Kill_Level_3, gameObject);

				if (killScreenEffectObj == null)
				{
					killScreenEffectObj = ballGameManage.CreateGameObj(BallConst.Effect_UI_Kill_Level_3_Scene, gameObject);
				}
			}

			// A single-digit kill uses killSprites[kill] and hides the second image. From 10 up,
			// the two sprites are chosen by Tool.FindNum(kill, 1) and Tool.FindNum(kill, 2).
			var isTwoDigitKill = kill >= 10;
			var killImage = killEffectObj.transform.Find("killImage_1").GetComponent<Image>();

			var killImage2 = killEffectObj.transform.Find("killImage_2").GetComponent<Image>();

			if (!isTwoDigitKill)
			{
				killImage.sprite = killSprites[kill];
				killImage2.gameObject.SetActive(false);
				return;
			}

			killImage.sprite = killSprites[Tool.FindNum(kill, 1)];
			killImage2.sprite = killSprites[Tool.FindNum(kill, 2)];
			killImage2.gameObject.SetActive(true);
		}

		public void UpdateUiNamePos(int key, Vector3 pos)
		{
			// The screen point is written straight into anchoredPosition, so it acts as a pixel
			// offset from the label's anchor.
			var uiNameSrcPos = Camera.main.WorldToScreenPoint(pos);
			uiNameDict[key].anchoredPosition = uiNameSrcPos;
		}
		/// <summary>
		/// Cancels a GameStart still pending from OnReadyGo.
		/// </summary>
		private void OnDestroy()
		{
			CancelInvoke("GameStart");
		}
	}
}
