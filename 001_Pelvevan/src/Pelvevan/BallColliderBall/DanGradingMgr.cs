/*
 * Applies star changes to the saved rank. Each call builds a fresh DanGradingMaths, passes it the
 * packed rank from the player data and writes the result back. It then copies the new grade, level
 * and star onto the game manager.
 */
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
    public class DanGradingMgr
    {
        private BallGameManage ballGameManage =>
            FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        //从 本段抽取数据
        public void ReduceStar()
        {
            var danGrading = new DanGradingMaths();
            var danGradingReplaceNum = danGrading.ReduceStar(ballGameManage.playerPrefsManage.danGradingReplaceNum);
            SaveData(danGradingReplaceNum);
        }

        //往本段中注入数据
        public void AddStar()
        {
            var danGrading = new DanGradingMaths();
            // Logs the packed rank before and after the change.
            UnityEngine.Debug.LogError(ballGameManage.playerPrefsManage.danGradingReplaceNum);
            var danGradingReplaceNum = danGrading.AddStar(ballGameManage.playerPrefsManage.danGradingReplaceNum);
            UnityEngine.Debug.LogError(danGradingReplaceNum);
            SaveData(danGradingReplaceNum);
        }

        //获取是否已经升级
        public bool IsPromotedLevel()
        {
            var danGradingData = Tool.GetDanGradingData(ballGameManage.playerPrefsManage.danGradingReplaceNum);
            // Bronze, Silver and Challenger always return false; any other grade returns true once
            // it holds 5 or more stars.
            switch (danGradingData.danGradingNum)
            {
                case (int)DanGradingEnum.Bronze:
                    return false;
                case (int)DanGradingEnum.Silver:
                    return false;
                case (int)DanGradingEnum.Challenger:
                    return false;
                default:
                    return danGradingData.starNum >= 5;
            }
        }

        private void SaveData(int DanGradingReplaceNum)
        {
            ballGameManage.playerPrefsManage.danGradingReplaceNum = DanGradingReplaceNum;
            UpdateGameManageDanGradingData();
        }

        /// <summary>
        /// Public so the game manager's cached grade, level and star can be refreshed from the
        /// saved value without changing the rank.
        /// </summary>
        public void UpdateGameManageDanGradingData()
        {
            var danGradingData = Tool.GetDanGradingData(ballGameManage.playerPrefsManage.danGradingReplaceNum);
            ballGameManage.danGradingNum = danGradingData.danGradingNum;
            ballGameManage.danGradingLevelNum = danGradingData.levelNum;
            ballGameManage.danGradingStarNum = danGradingData.starNum;
        }
    }
}
