/*
 * Thin helper for hint UI: each call resolves BallGameManage from the data center, creates a
 * UIHintText or UIHintPanel through CreateUIPanel with the second argument false, and passes the
 * enum to the new panel's Init.
 */
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// 提示UI管理器
    /// </summary>
    public class UIHintManage
    {
    
        private BallGameManage ballGameManage
        {
            get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; }
        }
        
        /// <summary>
        /// 显示文本提示 
        /// </summary>
        public void ShowHintText(UIHintText.HintTextEnum hintTextEnum)
        {
            ballGameManage.CreateUIPanel<UIHintText>(BallConst.UIHintText, false).Init(
                hintTextEnum);
        }
        
        /// <summary>
        /// 显示弹窗提示 
        /// </summary>
        public void ShowHintPanel(UIHintPanel.HintTextEnum hintTextEnum)
        {
            ballGameManage.CreateUIPanel<UIHintPanel>(BallConst.UIHintPanel, false).Init(
                hintTextEnum);
        }
    }
}
