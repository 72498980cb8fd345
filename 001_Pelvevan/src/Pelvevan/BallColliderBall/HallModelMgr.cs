/*
 * Builds the hall's preview of the player's chosen person, car and tail, and later turns the same
 * choice into the match: the game scene, the player's ball and the AI balls. UpdateModel resolves
 * each saved selection name against the BallData shop catalogs, instantiates the matches under
 * showModelObj and stores them in the now*ShopInfo fields. OnStartCreateCtr then builds the scene
 * and passes those stored items to CreateCtr for the player with id 0, while CreateAI gives each
 * AI a random person, car and tail. CreateCtr sums the three items' skin bonuses onto the ball,
 * then adds upgrade levels for the player and a halved speed upgrade for AIs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Pelvevan.Main;
using InformationCollection;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Pelvevan.BallColliderBall{
    /// <summary> 大厅模型管理类 </summary>
    public class HallModelMgr : MonoBehaviour
    {
        public GameObject showModelObj;               //  需要展示的总对象
        
        /// <summary>
        /// Holds every preview instance made by the last UpdateModel, so the next refresh can
        /// destroy them all.
        /// </summary>
        public List<GameObject> showModel = new List<GameObject> ();         //  所有展示对象

        /// <summary>
        /// Set only when SelectObj finds the saved name. OnStartCreateCtr reads these three for the
        /// player's ball, so a name with no match leaves the previous item in place.
        /// </summary>
        public ShopInfo nowPersonShopInfo;             //  目前用户的商品信息
        public ShopInfo nowCarShopInfo;                //  目前用户的商品信息
        public ShopInfo nowTailShopInfo;               //  目前用户的商品信息

        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        private BallPlayerPrefsManage playerPrefsManage => ballGameManage.playerPrefsManage;

        /// <summary> 更新试玩模型 </summary>
        public void UpdateModel()
        {
            // Entries already destroyed elsewhere compare equal to null under Unity's object check
            // and are skipped.
            foreach (GameObject model in showModel)
            {
                if (model != null)
                {
                    Destroy(model);
                }
            }
            showModel.Clear();
            //  人物的
            string nowPersonName = playerPrefsManage.GetNowObj(SkinSelectEnum.Person);
            ShopInfoLevel[] personShopInfoLevel = ballGameManage.ballData.PersonShopInfos;                  //  等级总物品
            SelectObj(nowPersonName,personShopInfoLevel,CreatePersonModel);
            
            
            //  车的
            string nowCarName = playerPrefsManage.GetNowObj(SkinSelectEnum.Car);
            ShopInfoLevel[] carShopInfoLevel = ballGameManage.ballData.CarShopInfos;                  //  等级总物品
            SelectObj(nowCarName,carShopInfoLevel,CreateCarModel);
            //  改变位置
            ChangeShowModelScale(nowCarName);

            //  拖尾的
            string nowTailName = playerPrefsManage.GetNowObj(SkinSelectEnum.Tail);
            ShopInfoLevel[] tailShopInfoLevel = ballGameManage.ballData.TailShopInfos;                  //  等级总物品
            SelectObj(nowTailName,tailShopInfoLevel,CreateTailModel);
        }
        
        //  为了让四等车完整显示
        private void ChangeShowModelScale(string carName)
        {
            // These three car names shrink the whole preview to 0.7 scale and lift it 0.26 in
            // world y. Every other car resets position and scale, which is needed because
            // showModelObj keeps whatever the previous car left.
            string[] shrunkCarNames = new []{"CarLevel_2_4","CarLevel_3_2","CarLevel_3_3"};                //  特定的车名字
            
            if (shrunkCarNames.Any((tempCarName => tempCarName == carName)))
            {
                showModelObj.transform.position = new Vector3(0, 0.26f, 0);
                showModelObj.transform.localScale = Vector3.one * 0.7f;
            }
            else
            {
                showModelObj.transform.position = Vector3.zero;
                showModelObj.transform.localScale = Vector3.one;
            }

            
        }

        /// <summary>
        /// Walks the levels in order and runs action on the first item whose sprite name equals
        /// nowName, then stops, so a duplicate name further on is never used. With no match,
        /// nothing is created for that slot.
        /// </summary>
        private void SelectObj(string nowName,ShopInfoLevel[] shopInfoLevels,Func<ShopInfo,GameObject> action)
        {
            foreach (var shopInfoLevel in shopInfoLevels)
            {
                foreach (var shopInfo in shopInfoLevel.shopInfos)
                {
                    // The sprite's asset name serves as the item's identity, so the names stored
                    // through GetNowObj must match sprite names.
                    if (shopInfo.sprite.name != nowName) continue;
                    action(shopInfo);
                    return;
                }
                
            }
        }

        
        /// <summary>
        /// Unlike person and car, the tail preview is not moved onto the Player layer by
        /// PrepareShadow.
        /// </summary>
        private GameObject CreateTailModel(ShopInfo newModelShopInfo)
        {
            nowTailShopInfo = newModelShopInfo;
            
            GameObject newModel = Instantiate(newModelShopInfo.obj,showModelObj.transform);
            newModel.transform.localPosition = Vector3.zero;
            newModel.transform.localEulerAngles = Vector3.zero;
            showModel.Add(newModel);
            return newModel;
        }

        private GameObject CreateCarModel(ShopInfo newModelShopInfo)
        {
            nowCarShopInfo = newModelShopInfo;
            
            GameObject newModel = Instantiate(newModelShopInfo.obj,showModelObj.transform);
            PrepareShadow(newModel);
            
            newModel.transform.localPosition = Vector3.zero;
            newModel.transform.localEulerAngles = Vector3.zero;
            showModel.Add(newModel);
            return newModel;
        }

        private GameObject CreatePersonModel(ShopInfo newModelShopInfo)
        {
            nowPersonShopInfo = newModelShopInfo;
            
            GameObject newModel = Instantiate(newModelShopInfo.obj,showModelObj.transform);
            PrepareShadow(newModel);
            
            newModel.transform.localPosition = Vector3.zero;
            newModel.transform.localEulerAngles = Vector3.zero;
            showModel.Add(newModel);
            return newModel;
        }

        /// <summary> 准备影子 </summary>
        private void PrepareShadow(GameObject obj)
        {
            // Puts the model and all its descendants, inactive ones included, on the Player layer.
            int layer = LayerMask.NameToLayer("Player");
            Transform[] transforms = obj.GetComponentsInChildren<Transform>(true);
            foreach (var child in transforms)
            {
                child.gameObject.layer = layer;
            }
        }

        /// <summary> 开始创建控制器 </summary>
        public void OnStartCreateCtr()
        {
            //  创建游戏场景
            GameObject gameSceneObj = ballGameManage.CreateGameObj(BallConst.BallGameScenePath, null);
            // The scene is initialized before any ball is created under it.
            gameSceneObj.GetComponent<BallGameScene>().Init();
            //  创建玩家控制器
            CreateCtr(0,BallConst.BallPlayerCtr,nowPersonShopInfo,nowCarShopInfo,nowTailShopInfo,gameSceneObj);
            //  创建AI控制器
            CreateAI(gameSceneObj);
        }
        
        /// <summary> 创建AI </summary>
        private void CreateAI(GameObject gameSceneObj)
        {
            int AICount;
            // Award mode returns here, so its match has only the player's ball; modes not listed
            // throw.
            switch (ballGameManage.gameModeTypeEnum)
            {
                case GameModeTypeEnum.Ordinary:
                    AICount = ballGameManage.ballData.chairsNumber;
                    break;
                case GameModeTypeEnum.Promotion:
                    AICount = ballGameManage.ballData.chairsPromotionNumber;
                    break;
                case GameModeTypeEnum.Award:
                    return;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Only the person pool is limited by dan grade; cars and tails come from the full
            // catalogs.
            List<ShopInfoLevel> danNearPersonShopInfos = GetDanNearPersonShopInfos();
            ShopInfoLevel[] carShopInfos = ballGameManage.ballData.CarShopInfos;
            ShopInfoLevel[] tailShopInfos = ballGameManage.ballData.TailShopInfos;
            // Starts at 1 because id 0 is the player's ball, so a count of 8 yields seven AIs with
            // ids 1 to 7.
            for (int i = 1; i < AICount; i++)
            {
                //  随机在每类中的数字
                int randomCategory1Index = UnityEngine.Random.Range(0, danNearPersonShopInfos.Count);
                int randomCategory2Index = UnityEngine.Random.Range(0, carShopInfos.Length);
                int randomCategory3Index = UnityEngine.Random.Range(0, tailShopInfos.Length);
                
                //  当类数字确定的时候也可以再随机一下他们的子类
                int randomCategory1IndexChildren = UnityEngine.Random.Range(0, danNearPersonShopInfos[randomCategory1Index].shopInfos.Count);
                int randomCategory2IndexChildren = UnityEngine.Random.Range(0, carShopInfos[randomCategory2Index].shopInfos.Count);
                int randomCategory3IndexChildren = UnityEngine.Random.Range(0, tailShopInfos[randomCategory3Index].shopInfos.Count);
                
                //  由上面的随机数可得随机的item信息
                ShopInfo randomPersonItem = danNearPersonShopInfos[randomCategory1Index].shopInfos[randomCategory1IndexChildren];
                ShopInfo randomCarItem = carShopInfos[randomCategory2Index].shopInfos[randomCategory2IndexChildren];
                ShopInfo randomTailItem = tailShopInfos[randomCategory3Index].shopInfos[randomCategory3IndexChildren];
                
                CreateCtr(i,BallConst.BallAICtr,randomPersonItem,randomCarItem,randomTailItem,gameSceneObj);
            }
        }

        /// <summary> 获得天梯号内人物商店物品信息 </summary>
        private List<ShopInfoLevel> GetDanNearPersonShopInfos()
        {
            List<ShopInfoLevel> list = new List<ShopInfoLevel>();
            foreach (var shopInfoLevel in ballGameManage.ballData.PersonShopInfos)
            {
                // Builds fresh ShopInfoLevel copies, so the BallData catalog itself is never
                // filtered. Levels left with no items are dropped, so CreateAI never lands on an
                // empty person category.
                ShopInfoLevel danNearShopInfoLevel = new ShopInfoLevel { shopInfos = new List<ShopInfo>() };
                foreach (var shopInfo in shopInfoLevel.shopInfos)
                {
                    if (shopInfo.buyEnum == ShopInfo.BuyEnum.DanGet)
                    {
                        // A dan-earned item stays only if its grade is within reach. With
                        // danGradingNum 3, an item whose grade value is 2 or 3 is kept and one at
                        // 4 is left out; items obtained any other way are always kept.
                        if ((int) shopInfo.danGradingEnum <= ballGameManage.danGradingNum)
                        {
                            danNearShopInfoLevel.shopInfos.Add(shopInfo);
                        }
                    }
                    else
                    {
                        danNearShopInfoLevel.shopInfos.Add(shopInfo);
                    }
                }
                if (danNearShopInfoLevel.shopInfos.Count > 0) list.Add(danNearShopInfoLevel);
            }
            return list;
        }
        
        /// <summary> 穿件控制器 </summary>
        /// <param name="id">哪个玩家控制</param> 
        /// <param name="ballPath">小球的路径</param> 
        /// <param name="personShopInfo">小球人的皮肤</param> 
        /// <param name="carShopInfo">小球车的皮肤</param> 
        /// <param name="tailShopInfo">小球尾巴的皮肤</param> 
        private void CreateCtr(int id,string ballPath,ShopInfo personShopInfo,ShopInfo carShopInfo,ShopInfo tailShopInfo,GameObject gameSceneObj)
        {
            // Person and car are placed under the ball root and the tail under the car's
            // BallCar.tailPos, so every car prefab needs a BallCar component.
            GameObject playerBallObj = ballGameManage.CreateGameObj(ballPath, gameSceneObj);
            //  创建人
            CreateCtrInterior(personShopInfo,playerBallObj.transform);
            //  创建车
            GameObject importCarObj = CreateCtrInterior(carShopInfo,playerBallObj.transform);
            //  创建拖尾
            CreateCtrInterior(tailShopInfo,importCarObj.GetComponent<BallCar>().tailPos);
            //  初始玩家控制器
            BallInputBase inputBase = playerBallObj.GetComponent<BallInputBase>();
            inputBase.Init(id);
            //  小球增加皮肤的特殊属性
            inputBase.dataSystem.skinGoldAddition = personShopInfo.skinGoldAddition + carShopInfo.skinGoldAddition + tailShopInfo.skinGoldAddition;
            inputBase.dataSystem.skinForceAddition = personShopInfo.skinForceAddition + carShopInfo.skinForceAddition + tailShopInfo.skinForceAddition;
            inputBase.dataSystem.skinSpeedAddition = personShopInfo.skinSpeedAddition + carShopInfo.skinSpeedAddition + tailShopInfo.skinSpeedAddition;
            inputBase.dataSystem.skinStabilizationAddition = personShopInfo.skinStabilizationAddition + carShopInfo.skinStabilizationAddition + tailShopInfo.skinStabilizationAddition;
            //  玩家自身
            if (id == 0)
            {
                //  加上升级道具的属性
                //  发动机提升力量
                int skinForceAddition = ballGameManage.refitUpgradeData.engineUpgradeDatas[playerPrefsManage.selfForceUpgradeLevel].realProperty;
                inputBase.dataSystem.skinForceAddition += skinForceAddition;
                //  变速箱提升速度
                int skinSpeedAddition = ballGameManage.refitUpgradeData.typeUpgradeDatas[playerPrefsManage.selfSpeedUpgradeLevel].realProperty;
                inputBase.dataSystem.skinSpeedAddition += skinSpeedAddition;
                //  防撞条提升稳定性
                int skinStabilizationAddition = ballGameManage.refitUpgradeData.bumperUpgradeDatas[playerPrefsManage.selfStabilizationUpgradeLevel].realProperty;
                inputBase.dataSystem.skinStabilizationAddition += skinStabilizationAddition;
            }
            //  Ai是依据自身加速
            else
            {
                //  Ai是不能加力量和稳定性的，但是请他加速度
                int skinSpeedAddition = ballGameManage.refitUpgradeData.typeUpgradeDatas[playerPrefsManage.selfSpeedUpgradeLevel].realProperty;
                inputBase.dataSystem.skinSpeedAddition += (int)(skinSpeedAddition * 0.5f);
            }
        }
        
        /// <summary> 创建控制器内部 </summary>
        private GameObject CreateCtrInterior(ShopInfo shopInfo, Transform parentTransform)
        {
            // Activating the instance makes prefabs saved inactive appear, and the zeroed local
            // pose seats the item exactly on its parent.
            GameObject shopObj = Object.Instantiate(shopInfo.obj, parentTransform);
            shopObj.SetActive(true);
            shopObj.transform.localEulerAngles = Vector3.zero;
            shopObj.transform.localPosition = Vector3.zero;
            return shopObj;
        }

    }
}
