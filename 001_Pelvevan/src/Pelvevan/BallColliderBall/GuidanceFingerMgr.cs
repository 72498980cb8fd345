/*
 * Attaches one guidance finger object to each target UI object and removes it on request, tracking
 * the fingers in a dictionary keyed by the target. The compulsory variant also opens the
 * UIGuidanceAnim panel for the given button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall{
    /// <summary> 引导手指管理类 </summary>
    public class GuidanceFingerMgr : MonoBehaviour
    {
        private Dictionary<GameObject, GameObject> guidanceFingerDict = new Dictionary<GameObject, GameObject>();
        
        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        /// <summary> 显示强制引导 </summary>
        public void ShowCompulsoryGuidanceFingerMake(GameObject obj,Button btn)
        {
            // A target that already has a finger is ignored, so repeated calls never stack
            // fingers.
            if (guidanceFingerDict.ContainsKey(obj)) return;

            GameObject objTemp = ballGameManage.CreateGameObj(BallConst.GuidanceFinger, obj);
            objTemp.transform.localPosition = Vector3.zero;
            guidanceFingerDict.Add(obj, objTemp);
            
            // The panel is opened through a zero-delay coroutine from Tool.DelayFunction rather
            // than inline, after the finger has been registered.
            StartCoroutine(Tool.DelayFunction(0,() =>
            {
                ballGameManage.CreateUIPanel<UIGuidanceAnim>(BallConst.UIGuidanceAnim, true).Init(btn);
            }));
            
        }
        
        /// <summary> 显示引导 </summary>
        public void ShowGuidanceFingerMake(GameObject obj,Button btn)
        {
            if (guidanceFingerDict.ContainsKey(obj)) return;
            GameObject objTemp = ballGameManage.CreateGameObj(BallConst.GuidanceFinger, obj);
            objTemp.transform.localPosition = Vector3.zero;
            guidanceFingerDict.Add(obj, objTemp);
        }

        /// <summary> 隐藏引导手指 </summary>
        public void HideGuidanceFingerMake(GameObject obj)
        {
            // Targets with no finger are ignored. Otherwise the finger is destroyed and the entry
            // dropped, so the target can be given a finger again.
            if (!guidanceFingerDict.ContainsKey(obj)) return;
            
            Destroy(guidanceFingerDict[obj]);
            guidanceFingerDict.Remove(obj);
        }

     
    }

}
