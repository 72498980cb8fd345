/*
 * Pools particle effect objects per EffectEnum value and shows them at a position or under a
 * parent, hiding most of them again after their particle duration. Init must run first so that
 * every enum value has an empty list. GetEffectObj reuses the first inactive object of that type,
 * or has CreateEffect instantiate one through ballGameManage.CreateGameObj, parent it here and add
 * it to the pool. ShowEffect activates the object and starts a coroutine that, after the cached
 * duration, runs a per-type hide step and then the caller's callback. Collision effects are
 * throttled per exact position.
 */
using System.Collections;
using System.Collections.Generic;
using Pelvevan.Main;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class BallEffectManage : MonoBehaviour
    {
        #region 屬性
        /// <summary>
        /// 存储特效的字典类
        /// </summary>
        private Dictionary<EffectEnum, List<GameObject>> effectObjsDict;

        /// <summary>
        /// 存储时长，获取特效上，获取动画器得到时间
        /// </summary>
        private Dictionary<EffectEnum, float> effectDurationDict = new Dictionary<EffectEnum, float>();
        /// <summary>
        /// 记录碰撞点为key  碰撞生成为value
        /// </summary>
        private Dictionary<Vector3, GameObject> clnPosDict = new Dictionary<Vector3, GameObject>();

        /// <summary>
        /// Local scales of the speed-up prefab's ParticleSystem objects, in GetComponentsInChildren
        /// order, captured once from the first created instance before any rescaling; later
        /// rescales always start from these values.
        /// </summary>
        private List<Vector3> quickness;

        /// <summary>
        /// Resolved through DataCenter on every access rather than cached, so it follows whatever
        /// GameMainBall is stored under BallConst.key at the time of the call.
        /// </summary>
        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        #endregion

        #region 生命周期


        /// <summary>
        /// Must be called before either Show method, since effectObjsDict stays null until then;
        /// calling it again replaces the dictionary and forgets every pooled object, although those
        /// objects stay parented here.
        /// </summary>
        public void Init()
        {
            this.effectObjsDict = new Dictionary<EffectEnum, List<GameObject>>();
            // One list per enum value, so later indexing by any EffectEnum never misses a key.
            foreach (var item in System.Enum.GetValues(typeof(EffectEnum)))
            {
                effectObjsDict.Add((EffectEnum)item, new List<GameObject>());
            }
        }
        #endregion

        #region 外部接口
        /// <summary>
        /// 显示加速特效
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public GameObject ShowQuicknessEffect(Transform parent)
        {
            // The object may be reused from an earlier parent, so its position, rotation and scale
            // are reset relative to the new parent.
            GameObject effectObj = GetEffectObj(EffectEnum.Quickness);
            effectObj.transform.SetParent(parent);
            effectObj.transform.localScale = Vector3.one;
            effectObj.transform.localPosition = Vector3.zero;
            effectObj.transform.localEulerAngles = Vector3.zero;

            var particleSystems = effectObj.GetComponentsInChildren<ParticleSystem>();
            // Index 0 is skipped because GetComponentsInChildren lists the root's own
            // ParticleSystem first, and the root keeps Vector3.one. Each child gets its recorded
            // scale times the parent's x scale; for example, a recorded (0.5,0.5,0.5) under a
            // parent with x scale 2 becomes (1,1,1).
            for (int i = 1; i < particleSystems.Length; i++)
            {
                //预制体上运算出来的缩放，只受父物体影响。
                particleSystems[i].gameObject.transform.localScale = quickness[i] * parent.transform.localScale.x;

            }


            // No timer is started here, so the object stays active, and out of the pool, until the
            // caller deactivates it.
            effectObj.SetActive(true);
            return effectObj;
        }


        /// <summary>
        /// 显示特效
        /// </summary>
        /// <param name="effectEnum"></param>
        /// <param name="pos">位置</param>
        /// <param name="action">播放完特效的回调方法</param>
        /// <returns></returns>
        public GameObject ShowEffect(EffectEnum effectEnum, Vector3 pos, System.Action action = null)
        {
            // A collision effect already playing at exactly this position suppresses a second one
            // and returns null, so callers must accept a null result; Vector3 dictionary keys
            // match only on exact component values.
            if (effectEnum == EffectEnum.Colloision && clnPosDict.ContainsKey(pos))
            {
                return null;
            }
            // Fetching before effectDurationDict is read below guarantees that CreateEffect has
            // cached this type's duration whenever the pool was empty.
            GameObject effectObj = GetEffectObj(effectEnum);

            effectObj.transform.position = pos;
            effectObj.transform.localEulerAngles = Vector3.zero;
            effectObj.SetActive(true);
            // Per-type hide step; Win, Fireworks and Quickness get none here, so after the delay
            // those objects stay active unless the callback hides them.
            System.Action afterShow = null;
            switch (effectEnum)
            {
                case EffectEnum.Birth:
                    afterShow += () => { effectObj.SetActive(false); };
                    break;
                case EffectEnum.Colloision:
                    // Marks the position as busy; only the key matters, and the hide step removes
                    // it when the effect ends.
                    clnPosDict[pos] = null;
                    afterShow += () =>
                    {
                        clnPosDict.Remove(pos);
                        effectObj.SetActive(false);
                    };
                    break;
                case EffectEnum.Kill:
                    afterShow += () => { effectObj.SetActive(false); };
                    break;
                case EffectEnum.Water:
                    afterShow += () => { effectObj.SetActive(false); };
                    break;
                case EffectEnum.Magma:
                    afterShow += () => { effectObj.SetActive(false); };
                    break;
                case EffectEnum.FallSmog:
                    afterShow += () => { effectObj.SetActive(false); };
                    break;
                case EffectEnum.GoldColloision:
                    afterShow += () => { effectObj.SetActive(false); };
                    break;
                default:
                    break;
            }
            // The caller's callback runs after the hide step; a null action adds nothing.
            afterShow += action;
            float duration = effectDurationDict[effectEnum];
            // The coroutine runs on this MonoBehaviour, so deactivating or destroying its
            // GameObject stops pending hides and callbacks.
            StartCoroutine(DelayFunction(duration, afterShow));
            return effectObj;
        }


        #endregion

        #region 内部方法
        /// <summary>
        /// 获取对应的特效
        /// </summary>
        /// <param name="effectEnum"></param>
        /// <returns></returns>
        private GameObject GetEffectObj(EffectEnum effectEnum)
        {
            // Returns the first inactive pooled object, so an object becomes reusable exactly when
            // it has been deactivated.
            List<GameObject> effectObjs = effectObjsDict[effectEnum];
            foreach (var item in effectObjs)
            {
                if (item.activeSelf == false)
                {
                    return item;
                }
            }
            // The pool grows only when every existing object of this type is active.
            return CreateEffect(effectEnum);
        }

        /// <summary>
        /// 创建对应的物体
        /// </summary>
        /// <param name="effectEnum"></param>
        /// <returns></returns>
        private GameObject CreateEffect(EffectEnum effectEnum)
        {
            GameObject effectObj = null;
            switch (effectEnum)
            {
                case EffectEnum.Birth:
                    effectObj = ballGameManage.CreateGameObj(BallConst.EffectBirth);
                    break;
                case EffectEnum.Colloision:
                    effectObj = ballGameManage.CreateGameObj(BallConst.EffectColloision);
                    break;
                case EffectEnum.Water:
                    effectObj = ballGameManage.CreateGameObj(BallConst.EffectWater);
                    break;
                case EffectEnum.Magma:
                    effectObj = ballGameManage.CreateGameObj(BallConst.EffectMagma);
                    break;
                case EffectEnum.Win:
                    effectObj = ballGameManage.CreateGameObj(BallConst.EffectWin);
                    break;
                case EffectEnum.Quickness:
                    effectObj = ballGameManage.CreateGameObj(BallConst.EffectQuickness);
                    // Scales are recorded only from the very first speed-up instance, before
                    // ShowQuicknessEffect has changed any child scale.
                    if (quickness == null)
                    {
                        quickness = new List<Vector3>();
                        var particleSystems = effectObj.GetComponentsInChildren<ParticleSystem>();
                        for (int i = 0; i < particleSystems.Length; i++)
                        {
                            quickness.Add(particleSystems[i].gameObject.transform.localScale);

                        }
                    }
                    break;
                case EffectEnum.FallSmog:
                    effectObj = ballGameManage.CreateGameObj(BallConst.EffectFallSmog);
                    break;
                case EffectEnum.Fireworks:
                    effectObj = ballGameManage.CreateGameObj(BallConst.EffectFireworks);
                    break;
                case EffectEnum.GoldColloision:
                    effectObj = ballGameManage.CreateGameObj(BallConst.EffectGoldColloision);
                    break;
                default:
                    break;
            }

            // The duration comes from the root ParticleSystem of the first instance of each type
            // and is reused for all later instances; ParticleSystem.duration is the main module's
            // length in seconds.
            if (!effectDurationDict.ContainsKey(effectEnum))
                effectDurationDict[effectEnum] = effectObj.GetComponent<ParticleSystem>().duration;
            // Created inactive so GetEffectObj can hand it out straight away, and parented here so
            // pooled objects gather under this manager.
            effectObj.SetActive(false);
            effectObj.transform.SetParent(this.transform);
            effectObjsDict[effectEnum].Add(effectObj);
            return effectObj;
        }

        /// <summary>
        /// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the effect stays visible
        /// until time resumes.
        /// </summary>
        private IEnumerator DelayFunction(float duration, System.Action action)
        {
            yield return new WaitForSeconds(duration);
            action?.Invoke();
        }




        #endregion


    }

}
