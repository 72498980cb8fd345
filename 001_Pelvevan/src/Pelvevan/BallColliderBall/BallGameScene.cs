/*
 * Builds the playing field for one round. It picks the map object for the current game mode and
 * map index, scrolls the ground texture, loads spawn points and a pathfinding graph from
 * Resources, then spreads gold and diamond pickups across frames in a coroutine. Init is the entry
 * point: it registers this component as ballGameManage.gameScene, and OnDestroy clears that
 * reference. The spawn point and graph file names are built from the chosen map object's name, so
 * both depend on Init having selected it first. Each pickup type is drawn by weight from
 * CurrencyData, placed at height 1 and recorded in singleMapCurrencys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Pelvevan.Main;
using Ma.Tool;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace Pelvevan.BallColliderBall
{
    public class BallGameScene : MonoBehaviour
    {
        /// <summary>
        /// Looked up through the DataCenter on every access instead of being stored.
        /// </summary>
        private BallGameManage ballGameManage =>
            FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        public GameObject[] mapOrdinaryObjs;

        public GameObject[] mapPromotionObjs;
        public GameObject[] mapAwardObjs;

        /// <summary>
        /// Filled by InitBirthPos; index 0 holds the randomly chosen start point.
        /// </summary>
        private List<Vector3> bornPosList;

        [SerializeField] private GameObject groundTextureObj;
        [SerializeField] private List<Texture> groundTextures;
        /// <summary>
        /// Rebuilt when InitMapGold starts; holds the component of each pickup spawned since then.
        /// </summary>
        [NonSerialized] public List<SingleMapCurrency> singleMapCurrencys;

        /// <summary>
        /// Copied from ballData.map; indexes the map array for the active mode.
        /// </summary>
        [NonSerialized] public int mapSub;
        private GameObject nowScene;
        /// <summary>
        /// Reads "JsonData/BirthPos/BirthPos" plus the map name and converts the double coordinates
        /// to floats, so nowScene must already be set.
        /// </summary>
        private void InitBirthPos()
        {
            bornPosList = new List<Vector3>();
            var jsonStr = Resources.Load<TextAsset>("JsonData/BirthPos/BirthPos" + nowScene.name);
            var nowJsonData = JsonUtility.FromJson<JsonAttributeData>(jsonStr.text);
            foreach (var everyVector3 in nowJsonData.vector3Doubles)
            {
                Vector3 vector3 = new Vector3((float)everyVector3.x, (float)everyVector3.y, (float)everyVector3.z);
                bornPosList.Add(vector3);
            }

            //随机起始点
            int subBorn = Random.Range(0, bornPosList.Count);
            // The chosen point moves to the front while the others keep their order. Example:
            // [A,B,C,D] with subBorn 2 becomes [C,A,B,D], so GetBornPos(0) returns C.
            Vector3 bornPos = bornPosList[subBorn];
            bornPosList.RemoveAt(subBorn);
            bornPosList.Insert(0, bornPos);
        }
        /// <summary>
        /// Replaces the graphs of AstarPath.active with the cached bytes for this map; InitMapGold
        /// later queries that graph with GetNearest.
        /// </summary>
        private void LoadMapWalkScope(string path)
        {
            TextAsset ta = Resources.Load<TextAsset>("GraphCaches/Walk/Walk" + nowScene.name);
            AstarPath.active.data.DeserializeGraphs(ta.bytes);
        }

        /// <summary>
        /// Award mode spawns one pickup per point of a JSON path, one per frame. Other modes
        /// arrange the level's pickup count into random shape clusters placed around a circle.
        /// </summary>
        private IEnumerator InitMapGold()
        {
            List<CurrencyProportionInfo> currencyProportionInfos;
            List<int> currencyPercentage = new List<int>();
            singleMapCurrencys = new List<SingleMapCurrency>();
            var currencyData = ballGameManage.CurrencyData;

            if (ballGameManage.gameModeTypeEnum == GameModeTypeEnum.Award)
            {
                currencyProportionInfos = currencyData.awardMapCurrencyProportionInfos;
                InitCurrencyPercentage(ref currencyPercentage, currencyProportionInfos);
                var jsonData = Resources.Load<TextAsset>("JsonData/MapAwardCurrencyPath/MapAwardCurrencyPath" + nowScene.name);
                var nowJsonData = JsonUtility.FromJson<JsonAttributeData>(jsonData.text);
                List<Vector3Double> nowPath = nowJsonData.vector3Doubles;
                foreach (var currencyPath in nowPath)
                {
                    Vector3 bornPos = new Vector3((float)currencyPath.x, (float)currencyPath.y, (float)currencyPath.z);
                    InstantiateCurrencyPrefabAndOtherOperation(bornPos, ref currencyPercentage, ref currencyProportionInfos);
                    yield return null;
                }
            }
            else
            {
                currencyProportionInfos = currencyData.currencyProportionInfos;
                InitCurrencyPercentage(ref currencyPercentage, currencyProportionInfos);
                int gameLevelCurrencyNum = currencyData.gameLevelCurrencyNum;
                List<List<Vector3>> clusterList = new List<List<Vector3>>();
                ShapeManage shapeManage = new ShapeManage();

                // Random.Range with int bounds excludes the upper bound, so this gives 4, 5 or 6
                // clusters. Integer division drops the remainder: 50 coins over 6 clusters gives 8
                // each, and 2 are never placed.
                int clusterNum = Random.Range(4, 7); //聚类个数
                int singleClusterNum = gameLevelCurrencyNum / clusterNum; //每个聚类金币数量
                
                //随机调用，一共调用四到六次，创建出聚类对象
                for (int i = 0; i < clusterNum; i++)
                {
                    // Picks one of three shapes. The circle's radius, 10 - clusterNum, is 6, 5 or
                    // 4, so more clusters make smaller circles.
                    int sub = Random.Range(0, 3);
                    switch (sub)
                    {
                        case 0:
                            clusterList.Add(shapeManage.CreateHeart(Vector3.zero, singleClusterNum));
                            break;
                        case 1:
                            clusterList.Add(shapeManage.CreateMosquitoCoil(Vector3.zero, 0, singleClusterNum));
                            break;
                        case 2:
                            clusterList.Add(shapeManage.Create_Y_PerspectiveCircle(Vector3.zero, 10 - clusterNum,
                                singleClusterNum));
                            break;
                    }
                    
                }

                //设置圆心出生点的半径
                Vector3 bornPos = AstarPath.active.GetNearest(new Vector3(100, 0, 100)).position;
                // Half the distance from the origin to the graph node nearest (100,0,100).
                // Example: a node at (60,0,80) is 100 away, so the radius is 50. The circle is
                // split into clusterList.Count points, so clusterList[i] exists for every center.
                float bornPosRadius = Vector3.Distance(Vector3.zero, bornPos) * 0.5f;
                //获取圆周等分点
                List<Vector3> clusterCenterBornPosCollection =
                    shapeManage.Create_Y_PerspectiveCircle(Vector3.zero, bornPosRadius, clusterList.Count);

                //聚类与 环形动画
                for (int i = 0; i < clusterCenterBornPosCollection.Count; i++)
                {
                    //圆周上的一个出生点
                    Vector3 clusterInitPos = clusterCenterBornPosCollection[i];
                    //聚类遍历
                    List<Vector3> cluster = clusterList[i];
                    // Each shape point is relative to its cluster center, so adding the center
                    // moves the whole shape onto the circle.
                    foreach (var singleCurrency in cluster)
                    {
                        //这个聚类对象，偏移至圆心出生点，偏移已经安排好的聚类相对距离，产生宏观聚类效果
                        Vector3 currencyBornPos = clusterInitPos + singleCurrency;
                        InstantiateCurrencyPrefabAndOtherOperation(currencyBornPos, ref currencyPercentage,
                            ref currencyProportionInfos);
                        //隔一个一个出生一个金币
                        if (i % 2 != 0) continue;
                        // Clusters at even indexes spawn one pickup per frame; the continue makes
                        // each odd-index cluster spawn all at once.
                        yield return null;
                    }
                }
                clusterList = null;
                clusterCenterBornPosCollection = null;
            }

            
            
        }

        /// <summary>
        /// The order matters. nowScene must be chosen first, because the spawn point and graph
        /// files are named after it. The graph must load before the coroutine calls GetNearest. An
        /// unknown mode throws before anything is activated.
        /// </summary>
        public void Init()
        {
            ballGameManage.gameScene = this;
            mapSub = ballGameManage.ballData.map;
            switch (ballGameManage.gameModeTypeEnum)
            {
                case GameModeTypeEnum.Ordinary:
                    nowScene = mapOrdinaryObjs[mapSub];
                    break;
                case GameModeTypeEnum.Promotion:
                    nowScene = mapPromotionObjs[mapSub];
                    break;
                case GameModeTypeEnum.Award:
                    nowScene = mapAwardObjs[mapSub];
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            nowScene.SetActive(true);
            // Renderer.material returns this renderer's own material instance, so the scrolling
            // offset only affects this ground.
            Material groundTextureMaterial = groundTextureObj.GetComponent<Renderer>().material;

            groundTextureMaterial.mainTexture = GetGroundTexture();
            BallDotweenManage.PlayMaterialTextureOffset(groundTextureMaterial, groundTextureMoveDuration);
            InitBirthPos();
            string walkPath = "Assets/Games/BallColliderBall/GraphCaches/Walk/Walk" + nowScene.name +".bytes";
            
            LoadMapWalkScope(walkPath);
            // Dropped once the texture is assigned; GetGroundTexture reads the list, so it only
            // works before this line.
            groundTextures = null;
            mapOrdinaryObjs = null;
            mapPromotionObjs = null;
            StartCoroutine(InitMapGold());
            
        }

        /// <summary>
        /// Returns the first texture in the list.
        /// </summary>
        private Texture GetGroundTexture()
        {
            return groundTextures[0];
        }

        public float groundTextureMoveDuration;

        #region 金币部分

        //金币处理


        private void InitCurrencyPercentage(ref List<int> currencyPercentage, List<CurrencyProportionInfo> currencyProportionInfos)
        {
            // Turns per-type proportions into running totals: 70, 20, 10 becomes 70, 90, 100,
            // which the draw in InstantiateCurrencyPrefabAndOtherOperation compares against.
            foreach (var currencyProportionInfo in currencyProportionInfos)
            {
                if (currencyPercentage.Count == 0)
                {
                    currencyPercentage.Add(currencyProportionInfo.appearProportion);
                }
                else
                {
                    int previousTotal = currencyPercentage[currencyPercentage.Count - 1];
                    currencyPercentage.Add(currencyProportionInfo.appearProportion + previousTotal);
                }
            }
        }
        /// <summary>
        /// Draws a number from 0 to 99 and takes the first type whose running total is greater than
        /// it. With totals 70, 90, 100 a draw of 75 picks the second type. If the last total is at
        /// or below the draw, the call spawns nothing.
        /// </summary>
        private void InstantiateCurrencyPrefabAndOtherOperation(Vector3 bornPos, ref List<int> currencyPercentage,ref List<CurrencyProportionInfo> currencyProportionInfos)
        {
            //随机，只生成一个
            int sub = Random.Range(0, 100);
            for (int i = 0; i < currencyPercentage.Count; i++)
            {
                //按照概率 获得一个金币
                if (currencyPercentage[i] <= sub) continue;
                CurrencyProportionInfo currencyProportionInfo = currencyProportionInfos[i];
                //创建出一个实例

                GameObject currencyObj;

                //创建金币道具
                switch (currencyProportionInfo.currencyTypeEnum)
                {
                    // Only Gold uses the gold prefab; every other type uses the diamond prefab.
                    case CurrencyTypeEnum.Gold:
                        currencyObj = ballGameManage.CreateGameObj(BallConst.Gold, null);
                        break;
                    default:
                        currencyObj = ballGameManage.CreateGameObj(BallConst.Diamond, null);
                        break;
                }
                currencyObj.transform.SetParent(transform);
                // bornPos is a struct parameter, so forcing y to 1 changes only this copy, which
                // is then passed to Init.
                bornPos.y = 1;
                currencyObj.transform.position = bornPos;

                SingleMapCurrency singleMapCurrency = currencyObj.AddComponent<SingleMapCurrency>();
                singleMapCurrencys.Add(singleMapCurrency);
                singleMapCurrency.Init(currencyProportionInfo, bornPos);
                // Stops after the first match, so each call spawns at most one pickup.
                break;
            }
        }
        #endregion
        
        /// <summary>
        /// Wraps the index so callers may pass more indexes than there are points: 5 points with
        /// index 7 gives 2. C#'s % keeps the sign, so only non-negative indexes wrap.
        /// </summary>
        public Vector3 GetBornPos(int bornSubscript)
        {
            bornSubscript %= bornPosList.Count;
            return bornPosList[bornSubscript];
        }

        /// <summary>
        /// Any point can be returned, including the start point at index 0.
        /// </summary>
        public Vector3 GetRandomBornPos()
        {
            int index = Random.Range(0, bornPosList.Count);
            return bornPosList[index];
        }

        /// <summary>
        /// Clears the manager's reference so it does not keep pointing at this destroyed scene.
        /// </summary>
        private void OnDestroy()
        {
            ballGameManage.gameScene = null;
        }
    }
}
