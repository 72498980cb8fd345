/*
 * Runs match end and some global loops on top of BallGameManageBase. GameOver detaches the back
 * button, plays the win or lose effect and schedules the finish panel. It then credits gold and
 * diamonds to the player's data, reports analytics and closes the timed task. UpdateRanking gives
 * every ball a 1-based rank in a mode-specific order. Each frame adds online gold every 10
 * seconds, and pausing records a time that resuming checks before offering the offline reward
 * panel.
 */
using System;
using System.Collections.Generic;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
    public class BallGameManage : BallGameManageBase
    {
        public bool isPause;
        public bool isGameOver;
        public void GameOver(bool isWin)
        {
            uiBallGame.backBtn.onClick.RemoveAllListeners();
            // Wins wait 3.5 s before the finish panel and losses 0.5 s; the crediting and
            // reporting below run at once, before the panel opens.
            float time =isWin ? 3.5f: 0.5f;
            ballLoseOfWin.Init(isWin);

            StartCoroutine(Tool.DelayFunction(time, () =>
            {
                CreateUIPanel(BallConst.UIBallFinish, true);
            }));

            // AddGold runs before SendMessage because the reported Score field is addGoldNum.
            AddGold();
            AddDiamond();
            SendMessage();
            taskTimeLimitManage.SetEndState();
        }

        private void AddDiamond()
        {
            ballPlayerInput.dataSystem.addDiamondNum += ballPlayerInput.dataSystem.addRealDiamondGroundNum;
        }

        private void AddGold()
        {
            List<int> rankingGold = CurrencyData.rankingGold;
            BallDataSystem dataSystem = ballPlayerInput.dataSystem;
            // Ranking is 1-based; clamping maps rank 0, or a rank past the table, to the table's
            // ends. Example: with 5 entries, rank 8 gives index 4.
            int indexRanking = dataSystem.ranking - 1;
            indexRanking = UnityEngine.Mathf.Clamp(indexRanking, 0, rankingGold.Count - 1);
            int goldAddNumber = rankingGold[indexRanking];
            dataSystem.addGoldNum += dataSystem.addRealGoldGroundNum + goldAddNumber;
            // The skin bonus is a percentage of the whole total, ground and ranking gold included,
            // and is truncated. Example: 130 gold with a bonus of 15 gives 130 + 19 = 149.
            dataSystem.addGoldNum +=
                (int)(dataSystem.addGoldNum * (dataSystem.skinGoldAddition / 100f));
        }

        private void SendMessage()
        {
            // Seconds are truncated, and each bucket below spans one minute: 59 gives time1, 60
            // gives time2, 240 or more gives time5.
            int seconds = (int)totalSeconds;
            iCMgr.SendEvent("gameOver", new Dictionary<string, string>
            {
                {"kill", ballPlayerInput.dataSystem.killNum.ToString()},
                {"map",(gameScene.mapSub+1).ToString()},
                {"force",playerPrefsManage.playerAdditionalForce.ToString()},
                {"rank",ballPlayerInput.dataSystem.ranking.ToString()},
                {"duration",seconds.ToString()},
                {"Dan",playerPrefsManage.danGradingReplaceNum.ToString()},
                {"Score",ballPlayerInput.dataSystem.addGoldNum.ToString()}
            }, InformationCollection.IcSdkEnum.WGR);
            
            string eventType;
            if (seconds < 60)
            {
                eventType = "time1";
            }
            else if(seconds < 120)
            {
                eventType = "time2";
            }
            else if(seconds < 180)
            {
                eventType = "time3";
            }
            else if(seconds < 240)
            {
                eventType = "time4";
            }
            else
            {
                eventType = "time5";
            }
            iCMgr.SendEvent(eventType,InformationCollection.IcSdkEnum.All);
        }

        public UnityEngine.GameObject CreateGameObj(string path, UnityEngine.GameObject parent = null)
        {
            // Loads the prefab through the ball game's asset loader; when a parent is given, the
            // instance is created as its child.
            UnityEngine.GameObject prefab = gameMainBall.Assets.Load<UnityEngine.GameObject>(path).asset as UnityEngine.GameObject;
            if (parent != null)
            {
                return UnityEngine.Object.Instantiate(prefab, parent.transform);
            }
            return UnityEngine.Object.Instantiate(prefab);
        }

        /// <summary>
        /// Same as the non-generic overload, but returns component T of the created UI object;
        /// onlyOne is passed through to WinMgr unchanged.
        /// </summary>
        public T CreateUIPanel<T>(string path, bool onlyOne = true)
        {
            return gameMainBall.WinMgr.CreateUIByPath(path, onlyOne).GetComponent<T>();
        }

        public void CreateUIPanel(string path, bool onlyOne = true)
        {
            gameMainBall.WinMgr.CreateUIByPath(path, onlyOne);
        }

        private void UpdateOfflineReward()
        {
            // The panel is offered only while the hall UI exists, the gold upgrade level is above
            // 0, and at least 5 minutes have passed since the time saved on pause.
            if (uiBallHall == null) return;
            if (playerPrefsManage.selfGoldUpgradeLevel == 0) return;
            // Parses with the current culture, matching the DateTime.Now.ToString() written in
            // OnApplicationPause.
            DateTime lastTime = DateTime.Parse(playerPrefsManage.offLineAwardGoldTime);
            if ((DateTime.Now - lastTime).TotalMinutes < 5) return;
            CreateUIPanel(BallConst.UIOfflineReward, true);
        }

        private void Update()
        {
            UpdateOnLineAwardGoldNum();
            // Keys A and B switch the language to entries 1 and 0 of AvailableLanguages.
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.A))
            {
                GameToolkit.Localization.Localization.Instance.CurrentLanguage = GameToolkit.Localization.LocalizationSettings.Instance.AvailableLanguages[1];
            }
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.B))
            {
                GameToolkit.Localization.Localization.Instance.CurrentLanguage = GameToolkit.Localization.LocalizationSettings.Instance.AvailableLanguages[0];
            }
        }

        private void UpdateOnLineAwardGoldNum()
        {
            if (playerPrefsManage.selfGoldUpgradeLevel == 0) return;
            onLineAwardGoldTime += UnityEngine.Time.deltaTime;
            // Frame time accumulates until 10 s, then resets to 0, dropping any overshoot. Each
            // tick adds realProperty for the current gold upgrade level to onlineAwardGold.
            if (onLineAwardGoldTime < 10f) return;
            onLineAwardGoldTime = 0f;
            int goldUpgradeLevel = playerPrefsManage.selfGoldUpgradeLevel;
            List<UpgradeData> coinsUpgradeDatas = refitUpgradeData.coinsUpgradeDatas;
            playerPrefsManage.onlineAwardGold += coinsUpgradeDatas[goldUpgradeLevel].realProperty;
        }

        private void OnApplicationPause(bool pause)
        {
            // On resume (pause false) the offline reward is checked; on pause, the current time is
            // stored for that later check.
            if (!pause)
            {
                UpdateOfflineReward();
                return;
            }
            playerPrefsManage.offLineAwardGoldTime = DateTime.Now.ToString();
        }

        public void UpdateRanking()
        {
            List<BallInputBase> rankingList = new List<BallInputBase>();
            // Any mode other than the three handled throws ArgumentOutOfRangeException before any
            // rank is written.
            switch (gameModeTypeEnum)
            {
                case GameModeTypeEnum.Ordinary:
                    List<BallInputBase> aliveList = new List<BallInputBase>();
                    List<BallInputBase> deadList = new List<BallInputBase>();
                    foreach (KeyValuePair<int, BallInputBase> pair in ballInputDict)
                    {
                        if (pair.Value.dataSystem.isDead)
                            deadList.Add(pair.Value);
                        else
                            aliveList.Add(pair.Value);
                    }
                    // Swapping when front is smaller sorts descending. Living balls rank by
                    // largest diameter; dead balls follow, most recent death first. A null
                    // deathTime never causes a swap.
                    BubbleSort(aliveList, (front, back) => front.dataSystem.diameter < back.dataSystem.diameter);
                    BubbleSort(deadList, (front, back) => front.dataSystem.deathTime < back.dataSystem.deathTime);
                    rankingList.AddRange(aliveList);
                    rankingList.AddRange(deadList);
                    break;
                case GameModeTypeEnum.Promotion:
                    foreach (KeyValuePair<int, BallInputBase> pair in ballInputDict)
                    {
                        rankingList.Add(pair.Value);
                    }
                    // Sorted by kill count, highest first, with dead and living balls mixed.
                    BubbleSort(rankingList, (front, back) => front.dataSystem.killNum < back.dataSystem.killNum);
                    break;
                case GameModeTypeEnum.Award:
                    foreach (KeyValuePair<int, BallInputBase> pair in ballInputDict)
                    {
                        rankingList.Add(pair.Value);
                    }
                    // Award mode keeps the dictionary's enumeration order.
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            for (int i = 0; i < rankingList.Count; i++)
            {
                rankingList[i].dataSystem.ranking = i + 1;
            }
        }

        /// <summary>
        /// Adjacent items swap only when shouldSwap returns true, so ties keep their incoming
        /// order; empty and single-item lists are left unchanged.
        /// </summary>
        private static void BubbleSort(List<BallInputBase> list, Func<BallInputBase, BallInputBase, bool> shouldSwap)
        {
            for (int pass = 0; pass < list.Count - 1; pass++)
            {
                for (int i = 0; i < list.Count - 1 - pass; i++)
                {
                    if (!shouldSwap(list[i], list[i + 1])) continue;
                    BallInputBase temp = list[i];
                    list[i] = list[i + 1];
                    list[i + 1] = temp;
                }
            }
        }
    }
}
