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
            UndataGoldText(ballGameManage.playerPrefsManage.Gold);

            ballGameManage.playerPrefsManage.GoldChangeAction += UndataGoldText;
        }

        private void OnDisable()
        {
            ballGameManage.playerPrefsManage.GoldChangeAction -= UndataGoldText;
        }

        private void UndataGoldText(int goldNum)
        {
            if (goldText == null)
                return;
            goldText.text = goldNum.ToString();
        }
    }
}
