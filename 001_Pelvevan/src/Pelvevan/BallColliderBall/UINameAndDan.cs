/*
 * Fills a name-and-rank badge: Init sets the name label, passes the number on to the rank display,
 * and hides every star object in the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class UINameAndDan : MonoBehaviour
    {
        [SerializeField]
        private Text uiNameText;
        [SerializeField]
        private UIDanGrading uiDanGrading;
        [SerializeField]
        private List<GameObject> starObjs;

        public void Init(string name, int danGradingReplaceNum)
        {
            uiNameText.text = name;
            uiDanGrading.Init(danGradingReplaceNum);

            foreach (var starObj in starObjs)
            {
                starObj.SetActive(false);
            }
        }
    }
}
