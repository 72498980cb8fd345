/*
 * Keeps a UI text in sync with the saved diamond count. Enabling shows the current value and
 * subscribes to the change event. Disabling unsubscribes, so an inactive label gets no updates.
 */
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class DiamondManage : MonoBehaviour
    {
        [SerializeField]
        private Text diamondText;
        public Image diamondImage;
        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        
        private void OnEnable()
        {
            UpdateDiamondText(ballGameManage.playerPrefsManage.Diamond);
            ballGameManage.playerPrefsManage.DiamondChangeAction += UpdateDiamondText;
        }
        private void OnDisable()
        {
            ballGameManage.playerPrefsManage.DiamondChangeAction -= UpdateDiamondText;
        }

        private void UpdateDiamondText(int diamondNum)
        {
            // A missing text reference is skipped without error.
            if(diamondText==null)return;
            diamondText.text = diamondNum.ToString();
        }
    }
}
