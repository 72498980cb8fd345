/*
 * Draws one rank badge from a single packed number. Init decodes it through Tool.GetDanGradingData
 * into dan, level and star counts, then sets the star row, the level image and the localized dan
 * icon. The Challenger rank shows a numeric star count instead of stars and hides the level image.
 * InitStarImage also records the last lit star in endOnStarImage, which UIDanAlterAnim animates.
 */
using System.Collections.Generic;
using GameToolkit.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class UIDanGrading : MonoBehaviour
    {
        /// <summary>
        /// Indexed by dan number minus one, so dan 1 uses element 0.
        /// </summary>
        [SerializeField] private List<LocalizedSprite> danLocalizedSprites;
        [SerializeField] private List<Sprite> level3Sprites;
        [SerializeField] private List<Sprite> level5Sprites;
        [SerializeField] private GameObject star3, star5;
        [SerializeField] private LocalizedSpriteBehaviour danLocalizedSprite;
        [SerializeField] private Image levelImage;
        public GameObject challengerObj;
        public Sprite onStarSprite, offStarSprite;

        /// <summary>
        /// Last star lit by InitStarImage; it keeps its previous value, null on a fresh instance,
        /// when the star count is zero or the rank is Challenger.
        /// </summary>
        [System.NonSerialized] public Image endOnStarImage;
        
        /// <summary>当前段位等级认可替换数</summary>
        public void Init(int danGradingReplaceNum)
        {
            DanGradingData danGradingData = Tool.GetDanGradingData(danGradingReplaceNum);
            int danGradingNum = danGradingData.danGradingNum;
            int levelNum = danGradingData.levelNum;
            int starNum = danGradingData.starNum;
            InitStarImage(starNum, danGradingNum);
            InitLevelImage(levelNum, danGradingNum);
            InitDanIconImage(danGradingNum);
        }

        private void InitDanIconImage(int danGrading)
        {
            danGrading--;

            danLocalizedSprite.LocalizedAsset = danLocalizedSprites[danGrading];
        }

        private void InitLevelImage(int level, int dan)
        {
            if (dan == (int)DanGradingEnum.Challenger)
            {
                levelImage.gameObject.SetActive(false);
                return;
            }

            level--;

            // Bronze uses level3Sprites and every other non-Challenger dan uses level5Sprites;
            // level is 1-based, so level 2 reads element 1.
            List<Sprite> spriteList = dan == (int)DanGradingEnum.Bronze ? level3Sprites : level5Sprites;
            levelImage.sprite = spriteList[level];
            levelImage.gameObject.SetActive(true);
        }

        private void InitStarImage(int star, int dan)
        {
            if (dan == (int)DanGradingEnum.Challenger)
            {
                challengerObj.gameObject.SetActive(true);
                challengerObj.GetComponentInChildren<Text>().text = star.ToString();
                return;
            }

            // Bronze uses the star3 row and other dans use star5; GetComponentsInChildren also
            // returns an Image on the row object itself, if it has one.
            GameObject starParentObj = dan == (int)DanGradingEnum.Bronze ? star3 : star5;
            starParentObj.SetActive(true);
            Image[] starImages = starParentObj.GetComponentsInChildren<Image>();
            // Only the first star images are lit; the rest keep whatever sprite they already have.
            for (int i = 0; i < star; i++)
            {
                starImages[i].sprite = onStarSprite;
                endOnStarImage = starImages[i];
            }
        }
    }
}
