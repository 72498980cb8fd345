/*
 * Keeps a gold label in step with the player's stored gold. On enable it shows the current value
 * and subscribes to GoldChangeAction; on disable it unsubscribes, so a hidden label stops
 * receiving updates.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class GoldManage : MonoBehaviour
    {
        [SerializeField]
        private Text goldText;

        public Image goldImage;

        private BallGameManage ballGameManage => Main.FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        private void OnEnable()
        {
            UpdateGoldText(ballGameManage.playerPrefsManage.Gold);

            ballGameManage.playerPrefsManage.GoldChangeAction += UpdateGoldText;
        }

        private void OnDisable()
        {
            ballGameManage.playerPrefsManage.GoldChangeAction -= UpdateGoldText;
        }

        private void UpdateGoldText(int goldNum)
        {
            // A missing label is skipped, so a change event never throws here.
            if (goldText == null)
                return;
            goldText.text = goldNum.ToString();
        }
    }
}
