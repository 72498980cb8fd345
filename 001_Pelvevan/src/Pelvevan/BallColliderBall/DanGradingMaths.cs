/*
 * Moves a player's rank one star up or down. The rank is packed as star + level × 1000 + grade ×
 * 1,000,000. Each public call unpacks the number into three fields through Tool.GetDanGradingData,
 * adjusts the stars with carry into level and grade, then clamps and repacks the result in
 * SaveData.
 */
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class DanGradingMaths
    {
        private int starNum;
        private int levelNum;
        private int danGradingNum;
        private int danGradingReplaceNum;

        private void SaveData()
        {
            // Clamping keeps each part inside its digit slot; for example, grade 2, level 3, star
            // 4 packs to 2003004. Grade stops at 7 and star at 999.
            danGradingNum = Mathf.Clamp(danGradingNum, 1, 7);
            starNum = Mathf.Clamp(starNum, 0, 999);
            levelNum = Mathf.Clamp(levelNum, 1, 7);
            danGradingReplaceNum = starNum + levelNum * 1000 + danGradingNum * 1000000;
        }

        private void GetDanGradingData(int danGradingReplaceNum)
        {
            var danGradingData = Tool.GetDanGradingData(danGradingReplaceNum);
            starNum = danGradingData.starNum;
            danGradingNum = danGradingData.danGradingNum;
            levelNum = danGradingData.levelNum;
        }

        //-1
        public int ReduceStar(int danGradingReplaceNum)
        {
            // 1001000 is grade 1, level 1, star 0, the floor; that value and anything lower come
            // back unchanged.
            if (danGradingReplaceNum <= 1001000)
                return danGradingReplaceNum;
            GetDanGradingData(danGradingReplaceNum);
            if (starNum == 0)
            {
                ReduceLevel();
                // After a level drop the star count refills to the top: 3 if the grade is now
                // Bronze, otherwise 5. ReduceLevel refills levels the same way.
                starNum = danGradingNum == (int)DanGradingEnum.Bronze ? 3 : 5;
            }
            else
            {
                starNum--;
            }

            SaveData();
            return this.danGradingReplaceNum;
        }

        //特殊 假设段位为青铜1 需要 星星为 3 进行减法 返回上一段位
        private void ReduceLevel()
        {
            if (levelNum == 1)
            {
                ReduceDanGrading();
                levelNum = danGradingNum == (int)DanGradingEnum.Bronze ? 3 : 5;
            }
            else
            {
                levelNum--;
            }
        }

        private void ReduceDanGrading()
        {
            danGradingNum--;
        }

        //+1
        public int AddStar(int danGradingReplaceNum)
        {
            GetDanGradingData(danGradingReplaceNum);
            starNum++;
            //不为最大段位时候，需要算能否升级
            if (danGradingNum != (int)DanGradingEnum.Challenger)
            {
                if (danGradingNum == (int)DanGradingEnum.Bronze)
                {
                    // Bronze holds stars 0–3 and levels 1–3; other grades hold stars 0–5 and
                    // levels 1–5. For example, a non-Bronze rank at level 5, star 5 goes to star
                    // 6, which carries the level to 6, which carries the grade up and gives level
                    // 1, star 0 of the next grade.
                    if (starNum > 3)
                    {
                        AddLevel();
                        starNum = 0;
                    }
                }
                else if (starNum > 5)
                {
                    AddLevel();
                    starNum = 0;
                }
            }

            SaveData();
            return this.danGradingReplaceNum;
        }

        private void AddLevel()
        {
            levelNum++;
            if (danGradingNum == (int)DanGradingEnum.Bronze)
            {
                if (levelNum > 3)
                {
                    AddDanGrading();
                    levelNum = 1;
                }
            }
            else if (levelNum > 5)
            {
                AddDanGrading();
                levelNum = 1;
            }
        }

        private void AddDanGrading()
        {
            danGradingNum++;
        }
    }
}
