/*
 * Applies the end-of-match result for the local player. Init picks Win or Lose; both update stored
 * progress through the player prefs manager and try to grant an award box, and only Win plays
 * sound, animation and effects. Level, star, streak and playerAdditionalForce changes depend on
 * the game mode, and DisposeData leaves them untouched in Award mode. It finishes by sending the
 * stored dan grading value as a rank request in every mode.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class BallLoseOfWin
    {
        private BallGameManage ballGameManage => Main.FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        private BallPlayerPrefsManage playerPrefsManage => ballGameManage.playerPrefsManage;

        public void Init(bool isWin)
        {
            if (isWin)
                Win();
            else
                Lose();
        }

        private void Lose()
        {
            DisposeData(false);

            CreateAwardBox(false);
        }

        private void Win()
        {
            PlayAudio(true);

            DisposeData(true);

            PlayAnim(true);

            PlayEffect(true);

            CreateAwardBox(true);

            // Champion counters rise only for first place outside Award mode, while the victories
            // counter rises for every win in every mode.
            if (this.ballGameManage.gameModeTypeEnum != GameModeTypeEnum.Award
                && this.ballGameManage.ballPlayerInput.dataSystem.ranking == 1)
            {
                this.playerPrefsManage.allChampionNumber++;
                this.playerPrefsManage.dailyChampionNumber++;
            }

            ballGameManage.playerPrefsManage.gameVictoriesNumber++;
        }

        /// <summary>
        /// The show-location flag is set even when no box is made. When no slot is free, the
        /// manager is flagged and nothing else happens. Otherwise the first free slot is used.
        /// </summary>
        private void CreateAwardBox(bool isWin)
        {
            playerPrefsManage.isShowAwardBoxLocation = true;

            List<int> vacantAwardBoxIndexs = ballGameManage.playerPrefsManage.GetLeisureAwardBoxIndexs();

            if (vacantAwardBoxIndexs.Count == 0)
            {
                ballGameManage.isAwardBoxFullGetNewBox = true;

                return;
            }

            var ranking = ballGameManage.ballPlayerInput.dataSystem.ranking;

            // Range(0,100) on ints yields 0 to 99. So "<= 20" gives first place a 21% gold chance,
            // "<= 5" gives other winners 6%, and "<= 30" gives a loser a 31% chance of a silver
            // box.
            var randomNum = UnityEngine.Random.Range(0, 100);

            if (isWin)
            {
                var boxType = BoxData.BoxTypeEnum.Silver;

                if (ranking == 1)
                {
                    if (randomNum <= 20)
                        boxType = BoxData.BoxTypeEnum.Gold;
                }
                else
                {
                    if (randomNum <= 5)
                        boxType = BoxData.BoxTypeEnum.Gold;
                }

                ballGameManage.playerPrefsManage.CreateAwardBox(vacantAwardBoxIndexs[0], boxType);
            }
            else
            {
                if (randomNum <= 30)
                    ballGameManage.playerPrefsManage.CreateAwardBox(vacantAwardBoxIndexs[0], BoxData.BoxTypeEnum.Silver);
            }
        }

        private void PlayAudio(bool isWin)
        {
            if (isWin)
                ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.Win, false, ".mp3");
        }

        private void PlayAnim(bool isWin)
        {
            var playerInput = ballGameManage.ballPlayerInput;

            var ballCar = playerInput.ballCar;

            if (isWin)
            {
                if (ballCar.carAnim != null)
                    ballCar.carAnim.Play("Win");

                ballGameManage.animatorManage.PlayAnim(playerInput.personAnimator, AnimatorEnum.Win);
            }
        }

        private void PlayEffect(bool isWin)
        {
            var playerInput = ballGameManage.ballPlayerInput;

            if (isWin)
            {
                ballGameManage.effectManage.ShowEffect(EffectEnum.Win, playerInput.transform.position);
                ballGameManage.effectManage.ShowEffect(EffectEnum.Fireworks, playerInput.transform.position);
            }
        }

        private void DisposeData(bool isWin)
        {
            if (isWin) //win
            {
                #region dispose
                // Shared by Ordinary and Promotion wins: adds a star, lowers playerAdditionalForce
                // by a random amount between 1 and 3, and resets the losing streak.
                void WinUpdateData()
                {
                    ballGameManage.danGradingMgr.AddStar();

                    playerPrefsManage.playerAdditionalForce -= Tool.RangeInclusiveMax(1, 3);

                    playerPrefsManage.continuousLose = 0;
                    playerPrefsManage.continuousWin += 1;
                }

                switch (ballGameManage.gameModeTypeEnum)
                {
                    case GameModeTypeEnum.Award:
                        break;

                    case GameModeTypeEnum.Ordinary:

                        playerPrefsManage.mapOrdinaryLevel++;

                        WinUpdateData();
                        break;

                    case GameModeTypeEnum.Promotion:

                        playerPrefsManage.mapPromotionLevel++;
                        playerPrefsManage.isPlayedPromotedAnim = false;

                        WinUpdateData();
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
                #endregion
            }
            else
            {
                // Mirrors the win update: raises playerAdditionalForce and resets the winning
                // streak, but never touches stars.
                void LoseUpdateData()
                {
                    playerPrefsManage.playerAdditionalForce += Tool.RangeInclusiveMax(1, 3);

                    playerPrefsManage.continuousWin = 0;
                    playerPrefsManage.continuousLose += 1;
                }

                switch (ballGameManage.gameModeTypeEnum)
                {
                    case GameModeTypeEnum.Award:
                        break;

                    case GameModeTypeEnum.Ordinary:

                        // An Ordinary-mode loss removes a star only when danGradingNum is at least
                        // 2.
                        if (ballGameManage.danGradingNum >= 2)
                        {
                            ballGameManage.danGradingMgr.ReduceStar();
                            Debug.LogError("ReduceStar");
                        }

                        LoseUpdateData();
                        break;

                    case GameModeTypeEnum.Promotion:

                        LoseUpdateData();
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Reached after every win or loss update, so the request carries the value read after
            // those changes. An unknown mode throws before this point.
            var replaceNum = playerPrefsManage.danGradingReplaceNum;

            ballGameManage.rankConnect.SendRequest(replaceNum, RankType.DanGrading);
        }
    }
}
