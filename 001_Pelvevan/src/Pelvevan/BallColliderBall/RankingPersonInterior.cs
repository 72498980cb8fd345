/*
 * Fills one leaderboard row with a name, rank, country flag and backdrop. Ranks one to three get
 * special art, and the local device's own row gets its own background.
 */
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall{
    /// <summary> 排行榜人内 </summary>
    public class RankingPersonInterior : MonoBehaviour
    {
        [SerializeField] private Text nameText;
        [SerializeField] private Text rankingText;
        [SerializeField] private Image backImage;
        [SerializeField] private Image countryImage;
        [SerializeField] private Image headwearImage;
            
        [SerializeField] private System.Collections.Generic.List<Sprite> headwearSprites;       //  头饰
        [SerializeField] private System.Collections.Generic.List<Sprite> rankBackSprites;       //   背无
        [SerializeField] private Sprite selfBackSprite;                                               //  自身背景无
        [SerializeField] private Sprite commonBackSprite;                                             //  普通背景无

        public UIDanGrading uiDanGrading;
        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        public void SetRanking(int rangkingNum, string name, int CountryID,string machine)
        {
            //  某个固定数字设定为稀有
            if (rangkingNum <= 3)
            {
                int index = rangkingNum - 1;
                
                backImage.sprite = rankBackSprites[index];
                headwearImage.sprite = headwearSprites[index];
                
                rankingText.gameObject.SetActive(false);
                headwearImage.gameObject.SetActive(true);
            }
            else
            {
                rankingText.gameObject.SetActive(true);
                headwearImage.gameObject.SetActive(false);
                backImage.sprite = commonBackSprite;
            }
            nameText.text = name;
            // The number is always written; for the top three it is only hidden.
            rankingText.text = rangkingNum.ToString();
            countryImage.sprite = ballGameManage.stateData.GetStateSprite(CountryID);
            // Checked last, so the player's own row gets selfBackSprite even when it is in the top
            // three, while keeping its headwear.
            if (machine == CommonTool.GetMachineID())
            {
                backImage.sprite = selfBackSprite;
            }
        }
    }
}
