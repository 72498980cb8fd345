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
            UndataDiamondText(ballGameManage.playerPrefsManage.Diamond);
            ballGameManage.playerPrefsManage.DiamondChangeAction += UndataDiamondText;
        }
        private void OnDisable()
        {
            ballGameManage.playerPrefsManage.DiamondChangeAction -= UndataDiamondText;
        }

        private void UndataDiamondText(int goldNum)
        {
            if(diamondText==null)return;
            diamondText.text = goldNum.ToString();
        }
    }
}
