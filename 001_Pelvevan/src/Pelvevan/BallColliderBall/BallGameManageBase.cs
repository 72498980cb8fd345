/*
 * Holds the ball game's shared session state and the helper services the game reads through it.
 * Plain helper classes are created on first read. MonoBehaviour helpers are built on new
 * GameObjects: some under this object, the effect and animator helpers under gameScene, and the ad
 * helper at the scene root. Data assets are loaded once through gameMainBall.Assets and then
 * cached. Init stores gameMainBall before it touches the task, time-limit, dan grading, prefs,
 * audio and ad services, because the asset-backed getters dereference gameMainBall.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Pathfinding;
using UnityEngine.SceneManagement;
using Pelvevan.Main;
using LitJson;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Ma.Tool;
using Random = UnityEngine.Random;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using PrireLor.AD;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// Most members are lazily created accessors, so calling one for the first time can create a
    /// GameObject or load an asset as a side effect.
    /// </summary>
    public class BallGameManageBase : MonoBehaviour 
    {
        /// <summary>
        /// Forwards to FenraTra.Instance.IcMgr on every read, with no local cache.
        /// </summary>
        public InformationCollection.ICMgr iCMgr => FenraTra.Instance.IcMgr;
        
        private BallForceManage _forceManage;
        private BallLoseOfWin _ballLoseOfWin;
        public BallGameScene gameScene;
        public GameModeTypeEnum gameModeTypeEnum;
        private DanGradingMgr _danGradingMgr;
        public StateData _stateData;
        private BallData _ballData;
        private CurrencyData _currencyData;
        private BoxData _boxData;
        private RefitUpgradeData _refitUpgradeData;
        private TaskAndAchivevmentData _taskAndAchivevmentData;
        private RankConnect _rankConnect;
        private TaskTimeLimitManage _taskTimeLimitManage;
        private BallEffectManage _effectManage;
        private BallAnimatorManage _animatorManage;
        private AdManage _adManage;
        private TasksAndAchievementsManage _tasksAndAchievementsManage;
        private BallPlayerPrefsManage _playerPrefsManage;
        private UIHintManage _uiHintManage;
        private BallAudioSourceManage _audioSourceManage;

        public GameMainBall gameMainBall;
        public EventSystem eventSystem;

        public bool isBureauAddGold;

        public int oldDanGradingReplaceNum;

        public int danGradingStarNum;
        
        public int danGradingNum = 1;
        public int danGradingLevelNum = 1;

        public BallPlayerInput ballPlayerInput;

        /// <summary>
        /// Input handlers keyed by int; ResetData empties it, and that is the only state ResetData
        /// clears.
        /// </summary>
        public Dictionary<int, BallInputBase> ballInputDict = new Dictionary<int, BallInputBase>();

        public UIBallGame uiBallGame;
        public UIBallHall uiBallHall;

        //广告关闭弹出每日奖励
        public bool isAwardBoxFullGetNewBox;
        
        private List<string> _names;
        /// <summary>
        /// Loaded once from the Resources text asset "names", split on commas, and shuffled while
        /// loading. Random.Range(0, Count) excludes Count, so each entry goes somewhere before the
        /// last slot. Example: a, b, c gives [a], then [b,a], then [c,b,a] or [b,c,a], so the first
        /// entry read always ends up last. Assigning through the setter replaces the cached list.
        /// </summary>
        public List<string> names
        {
            get
            {
                if (_names == null)
                {
                    _names = new List<string>();
                    string[] nameEntries = (Resources.Load("names") as TextAsset)?.text.Split(',');
                    foreach (var entry in nameEntries)
                    {
                        _names.Insert(Random.Range(0, _names.Count), entry);
                    }
                }
                return _names;
            }
            set => _names = value;
        }

        public float totalSeconds;

        //广告计算方法
        //在游戏结束时为0,只在游戏时计时  ps:这里用时间记录是防止用户后台修改系统时间
        public DateTime adInterstitialTagTime;

        /// <summary>
        /// Starts at DateTime.MinValue until assigned.
        /// </summary>
        public DateTime freeBoxOpenTime = DateTime.MinValue;

        //需要广告才能解锁的皮肤商品的广告次数记录（主要是用于广告次数到了之后重新要开始计时）
        /// <summary>
        /// 一个皮肤物品的广告次数到了之后，重新开始计时，而不是所有的广告次数的
        /// </summary>
        public DateTime skinCommodityADOpenTime = DateTime.MinValue;

        //HallAward
        public BoxData.BoxTypeEnum? hallAwardAnimBoxTypeEnum;
        public int hallAwardBoxIndex; //主界面-宝箱动画-左上角数量播放动画

        public float onLineAwardGoldTime;

        private Material _imageGreyMaterial;
        /// <summary>
        /// Cached after the first load; the Unity != null test also reloads it if the material was
        /// destroyed. If the loaded asset is not a Material, the cast gives null and the next read
        /// loads again.
        /// </summary>
        public Material imageGreyMaterial => _imageGreyMaterial != null
            ? _imageGreyMaterial
            : _imageGreyMaterial =
                gameMainBall.Assets.Load<Material>(
                        BallConst.Shader_ImageGreyShader).asset as
                    Material;

        private Material _streamerLightMaterial;
        public Material streamerLightMaterial => _streamerLightMaterial != null
            ? _streamerLightMaterial
            : _streamerLightMaterial = gameMainBall.Assets.Load<Material>(
                    BallConst.Shader_StreamerLight)
                .asset as Material;

        /// <summary>
        /// Builds an EventSystem with a StandaloneInputModule so UI input works, then initialises
        /// the dependent services and preloads the rewarded and interstitial ads. It also stops the
        /// screen from sleeping while the game runs.
        /// </summary>
        public void Init(GameMainBall gameMainBall)
        {
            //创建事件系统
            GameObject eventSystemObj = new GameObject("EventSystem");
            eventSystem = eventSystemObj.AddComponent<EventSystem>();
            eventSystemObj.AddComponent<StandaloneInputModule>();
            
            // Must come before the property reads below: audioSourceManage and every asset-backed
            // getter go through gameMainBall.
            this.gameMainBall = gameMainBall;
            tasksAndAchievementsManage.Init();
            taskTimeLimitManage.Init();
            danGradingMgr.UpdateGameManageDanGradingData();
            if (playerPrefsManage.isOnBgm)
            {
                audioSourceManage.PlayBgm(BallAudioSourceManage.AudioBgmEnum.hall);
            }

            adManage.Load((int)ADCenter.enAdType.Rewarded);
            adManage.Load((int)ADCenter.enAdType.Interstitial);
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        /// <summary>
        /// Clears only the input map; cached services, loaded data and the other public fields stay
        /// as they are.
        /// </summary>
        public void ResetData()
        {
            ballInputDict.Clear();
        }

        /// <summary>
        /// These are plain classes, so ?? creates each one once and then reuses that same instance.
        /// </summary>
        public BallForceManage forceManage => _forceManage ?? (_forceManage = new BallForceManage());
        public BallLoseOfWin ballLoseOfWin => _ballLoseOfWin ?? (_ballLoseOfWin = new BallLoseOfWin());
        public DanGradingMgr danGradingMgr => _danGradingMgr ?? (_danGradingMgr = new DanGradingMgr());

        /// <summary>
        /// Unity's bool conversion is false for null or destroyed objects, so a missing asset is
        /// loaded again. Because _stateData is a public field, a value assigned in the inspector is
        /// used without loading.
        /// </summary>
        public StateData stateData => _stateData ? _stateData : _stateData = gameMainBall.Assets.Load<StateData>(
            BallConst.StateData).asset as StateData;

        public BallData ballData => _ballData
            ? _ballData
            : _ballData = gameMainBall.Assets.Load<BallData>(
                    BallConst.BallData)
                .asset as BallData;

        public CurrencyData CurrencyData => _currencyData
            ? _currencyData
            : _currencyData = gameMainBall.Assets.Load<CurrencyData>(
                    BallConst.CurrencyData)
                .asset as CurrencyData;

        /// <summary>
        /// Same lazy-load pattern as the other data getters, written out as a full getter.
        /// </summary>
        public BoxData boxData
        {
            get
            {
                if (!_boxData)
                {
                    _boxData = gameMainBall.Assets
                        .Load<BoxData>(BallConst.BoxData).asset as BoxData;
                }
                return _boxData;
            }
        }

        public RefitUpgradeData refitUpgradeData => _refitUpgradeData
            ? _refitUpgradeData
            : _refitUpgradeData = gameMainBall.Assets.Load<RefitUpgradeData>(
                    BallConst.RefitUpgradeData)
                .asset as RefitUpgradeData;

        public TaskAndAchivevmentData TaskAndAchivevmentData => _taskAndAchivevmentData
            ? _taskAndAchivevmentData
            : _taskAndAchivevmentData =
                gameMainBall.Assets.Load<TaskAndAchivevmentData>(
                        BallConst.TaskAndAchivevmentData)
                    .asset as TaskAndAchivevmentData;

        public RankConnect rankConnect => _rankConnect ?? (_rankConnect = new RankConnect());

        /// <summary>
        /// Lives on its own GameObject parented to this manager, so it is destroyed together with
        /// the manager. The Unity != null test recreates it if it was destroyed.
        /// </summary>
        public TaskTimeLimitManage taskTimeLimitManage
        {
            get
            {
                if (_taskTimeLimitManage != null) return _taskTimeLimitManage;
                GameObject go = new GameObject("TaskTimeLimitManage");
                _taskTimeLimitManage = go.AddComponent<TaskTimeLimitManage>();
                _taskTimeLimitManage.transform.SetParent(transform);
                return _taskTimeLimitManage;
            }
        }

        /// <summary>
        /// Parented under gameScene rather than under this manager, so gameScene must already be
        /// set (BallGameScene.Init sets it) before the first read. Init runs once, only when the
        /// helper is created.
        /// </summary>
        public BallEffectManage effectManage
        {
            get
            {
                if (_effectManage != null) return _effectManage;
                GameObject go = new GameObject("BallEffectManage");
                go.transform.SetParent(gameScene.transform);
                _effectManage = go.AddComponent<BallEffectManage>();
                _effectManage.Init();
                return _effectManage;
            }
        }

        /// <summary>
        /// Same pattern as effectManage: created under gameScene and initialised once.
        /// </summary>
        public BallAnimatorManage animatorManage
        {
            get
            {
                if (_animatorManage != null) return _animatorManage;
                GameObject go = new GameObject("BallAnimatorManage");
                go.transform.SetParent(gameScene.transform);
                _animatorManage = go.AddComponent<BallAnimatorManage>();
                _animatorManage.Init();
                return _animatorManage;
            }
        }

        /// <summary>
        /// Not parented, so its GameObject stays at the scene root, separate from the manager's
        /// hierarchy.
        /// </summary>
        public AdManage adManage
        {
            get
            {
                if (_adManage != null) return _adManage;
                var go = new GameObject("_adManage");
                _adManage = go.AddComponent<AdManage>();
                return _adManage;
            }
        }

        public TasksAndAchievementsManage tasksAndAchievementsManage
        {
            get
            {
                if (_tasksAndAchievementsManage != null) return _tasksAndAchievementsManage;
                GameObject go = new GameObject("TasksAndAchievementsManage");
                _tasksAndAchievementsManage = go.AddComponent<TasksAndAchievementsManage>();
                _tasksAndAchievementsManage.transform.SetParent(transform);
                return _tasksAndAchievementsManage;
            }
        }

        public BallPlayerPrefsManage playerPrefsManage
        {
            get
            {
                if (_playerPrefsManage != null) return _playerPrefsManage;
                GameObject go = new GameObject("BallPlayerPrefsManage");
                _playerPrefsManage = go.AddComponent<BallPlayerPrefsManage>();
                _playerPrefsManage.transform.SetParent(transform);
                return _playerPrefsManage;
            }
        }

        public UIHintManage uiHintManage => _uiHintManage ?? (_uiHintManage = new UIHintManage());

        public BallAudioSourceManage audioSourceManage
        {
            get
            {
                // Created from the AudioSourceManage prefab key under this manager, and the
                // component is taken from the instance. Because the call goes through
                // gameMainBall.ballGameManage, gameMainBall must already be set.
                if (_audioSourceManage)return _audioSourceManage;
                GameObject obj = gameMainBall.ballGameManage.CreateGameObj(BallConst.AudioSourceManage, transform.gameObject);
                _audioSourceManage = obj.GetComponent<BallAudioSourceManage>();
                return _audioSourceManage;
            }
        }

    }
}
