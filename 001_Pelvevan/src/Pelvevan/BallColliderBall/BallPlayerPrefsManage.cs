/*
 * Extends the saved-preferences store with the ball game's progress rules. Init wires ranking
 * callbacks and requests the grading leaderboard. On the first launch it also seeds starting
 * values and grants every free skin. Overrides of base hooks clamp the additional force by grade,
 * reset it on win or lose streaks, and report currency gains. Other members manage four award box
 * slots by a stored type string, keep owned skins as '|'-separated name lists, pick the current
 * skin with a fallback to the first catalog entry, and convert ranking data to and from JSON.
 */
using System;
using System.Collections.Generic;
using Pelvevan.Main;
using Newtonsoft.Json;

namespace Pelvevan.BallColliderBall
{
    public class BallPlayerPrefsManage:BallPlayerPrefsCentre 
    {
        /// <summary>
        /// True only while no game start has been counted yet.
        /// </summary>
        public bool isFirstStart=>gameStartsNumber == 0;

        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        
        public void Init()
        {
            // Callbacks are set before SendRequest so a later result is saved into rankingData and
            // a country id into stateID.
            ballGameManage.rankConnect.afterGetResult = SaveRankingData;
            ballGameManage.rankConnect.changeCountry = id => stateID = id;
            ballGameManage.rankConnect.SendRequest(danGradingReplaceNum,RankType.DanGrading);
            
            // Everything after this line runs only on the first launch.
            if(!isFirstStart) return;
            
            UnityEngine.PlayerPrefs.SetInt("width",UnityEngine.Screen.width);
            UnityEngine.PlayerPrefs.SetInt("height",UnityEngine.Screen.height);
            
            //第一次开始游戏设置为特定值
            playerAdditionalForce = (int)ballGameManage.ballData.player_Force;
            isPlayedCompulsoryDebrisShopGuidance = false;
            isOpenedDebris = false;
            isShowAwardBoxLocation = false;
            isPlayedCompulsoryUnlockedBoxGuidance = false;
            ShopInfoLevel[] personShopInfoLevelArray = ballGameManage.ballData.PersonShopInfos;
            ShopInfoLevel[] carShopInfoLevelArray = ballGameManage.ballData.CarShopInfos;
            ShopInfoLevel[] tailShopInfoLevelArray = ballGameManage.ballData.TailShopInfos;
            // Each default is the first item of the first level in its catalog.
            nowPerson = DefaultPerson;
            nowCar = DefaultCar;
            nowTail = DefaultTail;
            InitAction(personShopInfoLevelArray,SkinSelectEnum.Person);
            InitAction(carShopInfoLevelArray,SkinSelectEnum.Car);
            InitAction(tailShopInfoLevelArray,SkinSelectEnum.Tail);

            // Local function that adds every Free item of a catalog to the owned list by sprite
            // name.
            void InitAction(ShopInfoLevel[] shopInfoLevelArray, SkinSelectEnum skinSelectEnum)
            {
                foreach (ShopInfoLevel shopInfoLevel in shopInfoLevelArray)
                {
                    foreach (ShopInfo shopInfo in shopInfoLevel.shopInfos)
                    {
                        if (shopInfo.buyEnum == ShopInfo.BuyEnum.Free)
                        {
                            AddOwnObj(skinSelectEnum, shopInfo.sprite.name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Index 0 requires each catalog to have at least one level holding at least one item.
        /// </summary>
        private string DefaultPerson => ballGameManage.ballData.PersonShopInfos[0].shopInfos[0].sprite.name;
        private string DefaultCar => ballGameManage.ballData.CarShopInfos[0].shopInfos[0].sprite.name;
        private string DefaultTail => ballGameManage.ballData.TailShopInfos[0].shopInfos[0].sprite.name;

        protected override void InitSowSelfName()
        {
            base.InitSowSelfName();
            // Only Chinese and English set a name; any other current language throws
            // ArgumentOutOfRangeException.
            switch (GameToolkit.Localization.Localization.Instance.CurrentLanguage)
            {
                case UnityEngine.SystemLanguage.Chinese:
                    nowSelfName = "未命名";
                    break;
                case UnityEngine.SystemLanguage.English:
                    nowSelfName = "Unnamed";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void UpdateDebrisBoxGetTime()
        {
            DateTime now = DateTime.Now;
            now = now.AddMinutes(ballGameManage.boxData.singleDebrisBoxAttributes.boxCDTime);
            // Written with the invariant culture, so readers must parse it with the same culture.
            debrisBoxGetTime = now.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// The grade floor applies to the value plus engine force: engine force is added, the floor
        /// applied, then engine force removed. Example: grade 1, value 3, engine 2 gives 5, raised
        /// to 8, returned as 6. Grades outside 1–4 have no floor.
        /// </summary>
        protected override void PlayerAdditionalForce(ref int value)
        {
            base.PlayerAdditionalForce(ref value);
            int engineForce = ballGameManage.refitUpgradeData.engineUpgradeDatas[selfForceUpgradeLevel].realProperty;
            value += engineForce;

            switch (ballGameManage.danGradingNum)
            {
                case 1:
                    value = value < 8 ? 8 : value;
                    break;
                case 2:
                    value = value < 6 ? 6 : value;
                    break;
                case 3: 
                    value = value < 4 ? 4 : value;
                    break;
                case 4: 
                    value = value < 2 ? 2 : value ;
                    break;
            }
            
            value -= engineForce;
        }
        
        protected override void ContinuousWinForceChanges(int value)
        {
            base.ContinuousWinForceChanges(value);
            // Only a streak count of exactly 5 wins resets the additional force to 0.
            if (value == 5)
            {
               playerAdditionalForce = 0;
            }
        }
        
        protected override void ContinuousLoseForceChanges(int value)
        {
            base.ContinuousLoseForceChanges(value);
            // Only a streak count of exactly 3 losses sets the additional force to 5.
            if (value == 3)
            {
                playerAdditionalForce = 5;
            }
        }
        
        public override void UpdateFreeBoxGetTime()
        {
            base.UpdateFreeBoxGetTime();
            // The next free box becomes available at the current time plus the configured cooldown
            // in minutes.
            freeBoxGetTime = DateTime.Now.AddMinutes(ballGameManage.boxData.singleFreeBoxAttributes.boxCDTime);
        }
        
        protected override void GoldChange(int newGold, int lastGold)
        {
            base.GoldChange(newGold,lastGold);
            // The gain is newGold minus the current Gold property. Only a positive difference is
            // reported and added to the all-time and daily gold counters.
            int addNumber = newGold - Gold;
            if(addNumber<=0) return;
            ballGameManage.iCMgr.SendEvent("Coin", addNumber.ToString(), InformationCollection.IcSdkEnum.WGR);
            allAddGoldNumber += addNumber;
            dailyAddGoldNumber += addNumber;
        }

        protected override void DiamondChange(int newDiamond, int lastDiamond)
        {
            base.DiamondChange(newDiamond, lastDiamond);
            int addNumber = newDiamond - Diamond;
            if(addNumber<=0) return;
            ballGameManage.iCMgr.SendEvent("Diamonds", addNumber.ToString(), InformationCollection.IcSdkEnum.WGR);
        }

        public bool isUpdateDailyTask()
        {
            // Compares local calendar dates. On a new day it stores the current time and returns
            // true; later calls that day return false.
            DateTime lastData = DateTime.Parse(dailyTaskTime, System.Globalization.CultureInfo.InvariantCulture);
            DateTime nowData = DateTime.Now;

            if (lastData.Year == nowData.Year && lastData.Month == nowData.Month && lastData.Day == nowData.Day)
            {
                return false;
            }
            dailyTaskTime = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return true;
        }
        
        /// <summary>
        /// Records the box for the hall animation, stores its type in the slot, and sends box1,
        /// box2 or box3 by type.
        /// </summary>
        public void CreateAwardBox(int boxIndex,BoxData.BoxTypeEnum boxTypeEnum)
        {
            ballGameManage.hallAwardAnimBoxTypeEnum = boxTypeEnum;
            ballGameManage.hallAwardBoxIndex = boxIndex;
            
            // The enum name stored here is the same text that GetAwardBoxType parses back.
            SaveAwardBox(boxIndex,boxTypeEnum.ToString());
            switch (boxTypeEnum)
            {
                case BoxData.BoxTypeEnum.Silver:
                    ballGameManage.iCMgr.SendEvent("box1", InformationCollection.IcSdkEnum.WGR);
                    break;
                case BoxData.BoxTypeEnum.Gold:
                    ballGameManage.iCMgr.SendEvent("box2", InformationCollection.IcSdkEnum.WGR);
                    break;
                case BoxData.BoxTypeEnum.Diamond:
                    ballGameManage.iCMgr.SendEvent("box3", InformationCollection.IcSdkEnum.WGR);
                    break;
            }
        }

        public BoxData.BoxTypeEnum? GetAwardBoxType(int boxIndex)
        {

            string boxType = ReadAwardBox(boxIndex);
            // Any other stored text, the empty string included, means the slot is free.
            switch (boxType)
            {
                case "Diamond":
                    return BoxData.BoxTypeEnum.Diamond;
                case "Gold":
                    return BoxData.BoxTypeEnum.Gold;
                case "Silver":
                    return BoxData.BoxTypeEnum.Silver;
                default:
                    return null;
            }
        }
        
        public void CleanAwardBox(int boxIndex)
        {
            // The type-specific timer is cleared before the slot is emptied; on an already empty
            // slot, only the empty string is saved again.
            BoxData.BoxTypeEnum? boxTypeEnums = GetAwardBoxType(boxIndex);
            if (boxTypeEnums != null)
            {
                switch (boxTypeEnums)
                {
                    case BoxData.BoxTypeEnum.Silver:
                        CleanSilverBoxGetTime(boxIndex);
                        break;
                    case BoxData.BoxTypeEnum.Gold:
                        CleanGoldBoxGetTime(boxIndex);
                        break;
                    case BoxData.BoxTypeEnum.Diamond:
                        CleanDiamondBoxGetTime(boxIndex);
                        break;
                }
            }
            SaveAwardBox(boxIndex,"");
        }

        public List<int> GetLeisureAwardBoxIndexs()
        {
            List<int> ints = new List<int>();
            // Slots are indexes 0–3. This list and GetOwnAwardBoxIndexs split them into free and
            // occupied.
            for (int i = 0; i < 4; i++)
            {
                BoxData.BoxTypeEnum? boxTypeEnums = GetAwardBoxType(i);
                if (boxTypeEnums == null)
                {
                    ints.Add(i);
                }
            }

            return ints;
        }
        
        public List<int> GetOwnAwardBoxIndexs()
        {
            List<int> ints = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                BoxData.BoxTypeEnum? boxTypeEnums = GetAwardBoxType(i);
                if (boxTypeEnums != null)
                {
                    ints.Add(i);
                }
            }
            return ints;
        }
        
        public void SetNowObj(SkinSelectEnum skinSelectEnum,string nowName)
        {
            switch (skinSelectEnum)
            {
                case SkinSelectEnum.Person:
                    nowPerson = nowName;
                    break;
                case SkinSelectEnum.Car:
                    nowCar = nowName;
                    break;
                case SkinSelectEnum.Tail:
                    nowTail = nowName;
                    break;
            }
        }

        public string GetNowObj(SkinSelectEnum skinSelectEnum)
        {
            // An unhandled enum value returns this empty string.
            string name = "";
            switch (skinSelectEnum)
            {
                case SkinSelectEnum.Person:
                    ShopInfoLevel[] personShopInfoLevelArray = ballGameManage.ballData.PersonShopInfos;
                    // A saved name that is no longer in the catalog is replaced by, and stored as,
                    // the default.
                    if (!IsExist(nowPerson, personShopInfoLevelArray))
                    {
                        nowPerson = DefaultPerson;
                    }
                    name = nowPerson;
                    break;
                case SkinSelectEnum.Car:
                    ShopInfoLevel[] carShopInfoLevelArray = ballGameManage.ballData.CarShopInfos;
                    if (!IsExist(nowCar, carShopInfoLevelArray))
                    {
                        nowCar = DefaultCar;
                    }
                    name = nowCar;
                    break;
                case SkinSelectEnum.Tail:
                    ShopInfoLevel[] tailShopInfoLevelArray = ballGameManage.ballData.TailShopInfos;
                    if (!IsExist(nowTail, tailShopInfoLevelArray))
                    {
                        nowTail = DefaultTail;
                    }
                    name = nowTail;
                    break;
            }
            return name;
        }

        private bool IsExist(string nowName, ShopInfoLevel[] shopInfoLevels)
        {
            foreach (ShopInfoLevel shopInfoLevel in shopInfoLevels)
            {
                foreach (ShopInfo shopInfo in shopInfoLevel.shopInfos)
                {
                    if (shopInfo.sprite.name == nowName)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void ClearEveryDayTask()
        {
            dailyWatchAdNumber = 0;
            dailyChampionNumber = 0;
            dailyKillNumber = 0;
            dailyAddGoldNumber = 0;
            // dailyIsAfterLogIn is set to 1, while the daily counters go to 0.
            dailyIsAfterLogIn = 1;
            dailyCollisionNumber = 0;
            dailyOpenFreeBoxNumber = 0;
            dailyGameStartsNumber = 0;
            
            // Then every daily task's get and complete flags are cleared.
            Tool.ForeachEnum<TaskAndAchivevmentData.TaskDailyTypeEnum>(taskDailyType =>
            {
                ballGameManage.playerPrefsManage.SetTaskDailyGetStatus(taskDailyType,false);
                ballGameManage.playerPrefsManage.SetTaskDailyCompleteStatus(taskDailyType, false);
            });
        }

        public void AddOwnObj(SkinSelectEnum skinSelectEnum,string newName)
        {
            switch (skinSelectEnum)
            {
                case SkinSelectEnum.Person:
                    // Each name is appended with a trailing '|' ("A|" then "A|B|"); duplicates are
                    // not checked.
                    ownPerson += newName + '|';
                    break;
                case SkinSelectEnum.Car:
                    ownCar += newName + '|';
                    break;
                case SkinSelectEnum.Tail:
                    ownTail += newName + '|';
                    break;
            }
        }

        public bool IsOwn(string name)
        {
            // All three lists are joined, so a name owned in any category counts as owned. The
            // trailing '|' leaves an empty entry, which makes IsOwn("") true.
            string [] strArray = (ownPerson+ownCar+ownTail).Split('|');
            return Array.Exists(strArray, item => item == name);
        }

        public List<ShopInfo> GetNoObjs()
        {
            // Collects every unowned item from the person, car and tail catalogs, in catalog
            // order.
            List<ShopInfo> shopInfos = new List<ShopInfo>();
            AddShopInfo(ballGameManage.ballData.PersonShopInfos,shopInfos);
            AddShopInfo(ballGameManage.ballData.CarShopInfos,shopInfos);
            AddShopInfo(ballGameManage.ballData.TailShopInfos,shopInfos);
            return shopInfos;
        }
        
        private void AddShopInfo(ShopInfoLevel[] shopInfoLevelArray,List<ShopInfo> shopInfo)
        {
            foreach (ShopInfoLevel shopInfoLevel in shopInfoLevelArray)
            {
                foreach (ShopInfo info in shopInfoLevel.shopInfos)
                {
                    if (!IsOwn(info.sprite.name))
                    {
                        shopInfo.Add(info);
                    }
                }
            }
        }

        public List<ShopInfo> GetNoBuyObjs(SkinSelectEnum skinSelectEnum)
        {
            List<ShopInfo> shopInfos = new List<ShopInfo>();
            switch (skinSelectEnum)
            {
                case SkinSelectEnum.Person:
                    AddShopInfo(ballGameManage.ballData.PersonShopInfos, shopInfos);
                    break;
                case SkinSelectEnum.Car:
                    AddShopInfo(ballGameManage.ballData.CarShopInfos, shopInfos);
                    break;
                case SkinSelectEnum.Tail:
                    AddShopInfo(ballGameManage.ballData.TailShopInfos, shopInfos);
                    break;
            }
            
            return shopInfos;
        }
   
        public int GetOwnSupremeLevel(SkinSelectEnum skinSelectEnum)
        {
            // Returns the highest level among owned names found in the catalog, or 0 when none
            // match.
            int supremeLevel = 0;
            string[] names = null;
            ShopInfoLevel[] shopInfoLevels = null;
            switch (skinSelectEnum)
            {
                case SkinSelectEnum.Person:
                    names = ownPerson.Split('|');
                    shopInfoLevels = ballGameManage.ballData.PersonShopInfos;
                    break;
                case SkinSelectEnum.Car:
                    names = ownCar.Split('|');
                    shopInfoLevels = ballGameManage.ballData.CarShopInfos;
                    break;
                case SkinSelectEnum.Tail:
                    names = ownTail.Split('|');
                    shopInfoLevels = ballGameManage.ballData.TailShopInfos;
                    break;
            }
            foreach (string ownName in names)
            {
                foreach (ShopInfoLevel infoLevel in shopInfoLevels)
                {
                    foreach (ShopInfo info in infoLevel.shopInfos)
                    {
                        if (info.sprite.name==ownName && info.level >= supremeLevel)
                        {
                            supremeLevel = info.level;
                        }
                    }
                }
            }

            return supremeLevel;
        }
        
        private void SaveRankingData(GameRankList gameRankList)
        {
            // The whole result is stored as JSON; UpdateRankingData reads it back as RankData,
            // filling only fields whose names match.
            rankingData=JsonConvert.SerializeObject(gameRankList);
        }

        public RankData rankData;
        
        /// <summary>
        /// The shape ranking JSON is read back into.
        /// </summary>
        public class RankData
        {
            public int UserRank;
            public string UserNickName;
            public float UserNum;//等级或积分
            public int UserCountryID;
            public List<GameRankListInfo> list=new List<GameRankListInfo>();
        }
        
        public void UpdateRankingData()
        {
            // An empty string means no ranking has been saved, and rankData keeps its current
            // value.
            if(rankingData.Length==0) return;
            rankData=JsonConvert.DeserializeObject<RankData>(rankingData);
        }
    }
}
