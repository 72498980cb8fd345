/*
 * Holds the per-ball match state that other components read and write: chair, kills, deaths,
 * ranking, currency gains and skin bonuses. Two values are computed on first read and then cached.
 * The display name comes from saved preferences for chair 0 and from the game's name list for
 * other chairs. The grading number is copied from saved preferences for chair 0; other chairs get
 * a randomly shifted copy of it.
 */
using System;
using System.Collections.Generic;
using Pelvevan.Main;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class BallDataSystem : MonoBehaviour
    {
        public int chairID;
        private string _name;

        public string selfName {
            get
            {
                // Cached after the first read, so a later change to the saved name or to chairID
                // is not picked up.
                if (_name != null) return _name;
                
                _name = chairID == 0 ? ballGameManage.playerPrefsManage.nowSelfName : ballGameManage.names[chairID];
                return _name;
            }
        }
        
        private int _danGradingReplaceNum;
        public int danGradingReplaceNum
        {
            get
            {
                // Zero serves as the not-yet-computed marker, so if the result is zero it is
                // computed again on the next read.
                if (_danGradingReplaceNum != 0) return _danGradingReplaceNum;

                _danGradingReplaceNum = ballGameManage.playerPrefsManage.danGradingReplaceNum;
                if (chairID == 0) return _danGradingReplaceNum;
                
                // Other chairs start from the player's saved value and then move a random number
                // of star steps in one direction, up or down, through DanGradingMaths.
                bool isIncrease = Tool.RangeInclusiveMax(0, 1) == 0;
                DanGradingMaths maths = new DanGradingMaths();
                if (isIncrease)
                {
                    for(int i=0, count=Tool.RangeInclusiveMax(0, 20);i<count;i++)
                    {
                        _danGradingReplaceNum = maths.AddStar(_danGradingReplaceNum);
                    }
                }
                else
                {
                    for(int i=0, count=Tool.RangeInclusiveMax(0, 20);i<count;i++)
                    {
                        _danGradingReplaceNum = maths.ReduceStar(_danGradingReplaceNum);
                    }
                }
                return _danGradingReplaceNum;
            }
        }

        public float scale;
        public int killNum;
        public int continuousKillNum;
        public int dieNum;
        /// <summary>
        /// Stays null until a death is recorded; UpdateRanking compares these with &lt;, and a
        /// lifted comparison involving null yields false.
        /// </summary>
        public DateTime? deathTime;
        public bool isDead;
        public float diameter;
        public int colliderNum;//碰撞次数
        public int ranking;//排名
        public float drag;
        public BallInputBase murdererInput;//凶手
        
        public Vector3 pos;
        public Quaternion rotate;
        
        public List<SingleMapCurrency> singleMapGolds=new List<SingleMapCurrency>();
        public List<SingleMapCurrency> singleMapDiamonds=new List<SingleMapCurrency>();
        public int addRealGoldGroundNum;
        public int addRealDiamondGroundNum;
        public int addDiamondNum;
        public int addGoldNum;
        public int skinGoldAddition;
        public int skinForceAddition;
        public int skinSpeedAddition;
        public int skinStabilizationAddition;
        
        /// <summary>
        /// Looked up through the global data center on every access; the reference is not cached.
        /// </summary>
        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
    }
}
