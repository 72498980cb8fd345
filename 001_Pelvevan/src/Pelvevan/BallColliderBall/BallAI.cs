/*
 * Drives a computer-controlled ball. It picks a skill level from the current grading, runs a state
 * machine whose states steer the ball along a list of waypoints, and turns the chosen target into
 * a normalized joystick direction. InitAI must run first, because it adds the pathfinding
 * components, fetches the ball's input and builds and registers the six states. Update then forces
 * the dead state when the ball dies and ticks the machine. The path index setter wraps around at
 * the end of the path and uses that moment to roll the next state, with higher levels more likely
 * to hunt targets.
 */
using System.Collections.Generic;
using UnityEngine;
using Pelvevan.Main;
using Pathfinding;
using Pelvevan.BallColliderBall;
/// <summary>
/// State IDs for the ball AI machine; each state returns one from GetStateID, and SwitchState is
/// called with them.
/// </summary>
public enum BallAIState
{
    Suicide = 0,    //自杀
    DeadState,      //死亡状态
    AttackState,    //攻击状态
    HangOutState,   //闲逛状态
    FindTargetState,//搜索目标状态
    GoBallisticState//朝弹道图走
}
namespace Pelvevan.BallColliderBall
{
    public class BallAI : MonoBehaviour
    {
        #region Powerful
        /// <summary>
        /// Waypoints the ball follows; GetDirection and the attack state index into this list with
        /// pathIndex, so it must be filled before they run.
        /// </summary>
        [System.NonSerialized]
        public List<Vector3> vectorPath;
        [System.NonSerialized]
        public Seeker seeker;
        [System.NonSerialized]
        public BallInputBase selfBallInput;
        [System.NonSerialized]
        public BallInputBase enemyBallInput;
        [System.NonSerialized]
        public FunnelModifier funnelModifier;
        /// <summary>
        /// Clamped to 1..5 on set, e.g. 7 becomes 5 and 0 becomes 1; GetDirection and SetPathSub
        /// branch on it.
        /// </summary>
        int level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = Mathf.Clamp(value, 1, 5);
            }
        }
        int _level = 1;

        int _pathIndex;

        [System.NonSerialized]
        public bool isTestiness;
        //在大地图中的路线点索引
        public int pathIndex
        {
            get
            {
                return _pathIndex;
            }
            set
            {
                SetPathSub(value);
            }
        }
        /// <summary>
        /// Resolved through the singleton data center on every access.
        /// </summary>
        public BallGameManage ballGameManage { get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; } }

        Dictionary<int, BallInputBase> ballInputDict { get { return ballGameManage.ballInputDict; } }

        /// <summary>
        /// 状态机对象
        /// </summary>
        public FSMBase FsmBase;


        #endregion Powerful

        /// <summary>
        /// 初始化AI 机器人
        /// </summary>
        public void InitAI()
        {
            // The level is decided before any state is switched in, so the states already see the
            // final value.
            InitLevel();

            seeker = this.gameObject.AddComponent<Seeker>();
            selfBallInput = GetComponent<BallInputBase>();
            // Added disabled, so it does not act on paths until something enables it.
            funnelModifier = this.gameObject.AddComponent<FunnelModifier>();
            funnelModifier.enabled = false;
            // userData holds this AI, so each state can cast it back inside its OnUpdate.
            FsmBase = new BallAIFSM()
            {
                userData = this
            };
            FsmBase.userData = this;

            FsmBase.RegisterState(new BallSuicide());
            FsmBase.RegisterState(new BallDeadState());
            FsmBase.RegisterState(new BallAttackState());
            FsmBase.RegisterState(new BallHangOutState());
            FsmBase.RegisterState(new BallFindTargetState());
            FsmBase.RegisterState(new BallGoBallisticState());

            // When the player has at least three wins in a row, the AI in the last chair starts on
            // the ballistic route; every other AI starts idling. For example, with 4 chairs only
            // chairID 3 qualifies.
            if (ballGameManage.playerPrefsManage.continuousWin >= 3 && selfBallInput.dataSystem.chairID == (ballGameManage.ballData.chairsNumber - 1))
            {
                FsmBase.SwitchState(BallAIState.GoBallisticState);
            }
            else
            {
                FsmBase.SwitchState(BallAIState.HangOutState);
            }
        }
        /// <summary>
        /// Maps the grading number to a level using a roll of 0..99, with higher grades shifting
        /// weight toward higher levels. For grade 6, a roll of 75 falls in 70..89 and gives level
        /// 3. Grades outside 1..7 leave the level at its default of 1.
        /// </summary>
        void InitLevel()
        {
            int RandomNum = UnityEngine.Random.Range(0, 100);
            switch (ballGameManage.danGradingNum)
            {
                case 1:
                    level = 1;
                    break;
                case 2:
                    level = (RandomNum < 90) ? 1 : 2;
                    break;
                case 3:
                    level = (RandomNum < 80) ? 1 : 2;

                    break;
                case 4:
                    level = (RandomNum < 70) ? 1 : 2;

                    break;
                case 5:

                    if (RandomNum < 60)
                    {
                        level = 1;
                    }
                    else if (RandomNum < 90)
                    {
                        level = 2;

                    }
                    else
                    {
                        level = 3;

                    }
                    break;
                case 6:
                    if (RandomNum < 40)
                    {
                        level = 1;
                    }
                    else if (RandomNum < 70)
                    {
                        level = 2;

                    }
                    else if (RandomNum < 90)
                    {
                        level = 3;

                    }
                    else
                    {
                        level = 4;

                    }
                    break;
                case 7:

                    if (RandomNum < 30)
                    {
                        level = 1;
                    }
                    else if (RandomNum < 60)
                    {
                        level = 2;

                    }
                    else if (RandomNum < 80)
                    {
                        level = 3;

                    }
                    else if (RandomNum < 90)
                    {
                        level = 4;

                    }
                    else
                    {
                        level = 5;

                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 重生，复活
        /// </summary>
        public void Revive()
        {
            if (FsmBase != null)
            {
                FsmBase.SwitchState(BallAIState.HangOutState);
            }
        }
        //通过GetDirection获取方向设置方向赋予当前方向
        public void SetJoystickDir()
        {
            selfBallInput.joystickDir = GetDirection();
        }
        /// <summary>
        /// Levels 2 to 5 first look for a living rival within 2, 3, 4 or 5 units, offset by 10, 5,
        /// 2 or 0 on x and z, so higher levels search farther and aim closer. Level 1, no rival in
        /// range, or the hang-out state falls back to the current waypoint.
        /// </summary>
        Vector3 GetDirection()
        {
            Vector3 tValue = Vector3.zero;
            switch (level)
            {
                case 2:
                    tValue = GetDistanceTarget(10, 2f);
                    break;
                case 3:
                    tValue = GetDistanceTarget(5, 3f);
                    break;
                case 4:
                    tValue = GetDistanceTarget(2, 4f);
                    break;
                case 5:
                    tValue = GetDistanceTarget(0, 5f);
                    break;
                default:
                    break;

            }
            // Zero is the value GetDistanceTarget returns when it finds no rival.
            tValue = (tValue == Vector3.zero) ? vectorPath[pathIndex] : tValue;

            Vector3 curPos = this.transform.position;
            // Flattening the target to the ball's own height keeps the direction horizontal. For
            // example, from (0,0,0) toward (3,5,4) the result is (0.6,0,0.8).
            tValue.y = curPos.y;
            //重新算一次方向
            return (tValue - curPos).normalized;
        }
        void Update()
        {
            // Checked every frame, so death forces the dead state from any state, without
            // re-entering it when it is already current.
            if (this.selfBallInput.dataSystem.isDead && (BallAIState)FsmBase.curState.GetStateID() != BallAIState.DeadState)
            {
                FsmBase.SwitchState(BallAIState.DeadState);
            }
            FsmBase.OnUpdate();
        }
        /// <summary>
        /// 获取 随机范围和位置
        /// </summary>
        /// <param name="randomNum"> 位置加随机数 </param>
        /// <param name="distance"> 距离 </param>
        /// <returns></returns>
        Vector3 GetDistanceTarget(int randomNum, float distance)
        {
            Vector3 tValue = Vector3.zero;
            if ((BallAIState)FsmBase.curState.GetStateID() == BallAIState.HangOutState)
            {
                return tValue;
            }
            foreach (KeyValuePair<int, BallInputBase> item in ballInputDict)
            {
                var tBall = item.Value.gameObject;

                if (item.Value.dataSystem.isDead || item.Value == selfBallInput)
                {
                    continue;
                }

                var ballDistance = Vector3.Distance(this.selfBallInput.transform.position, tBall.transform.position);
                if (ballDistance > distance)
                {
                    continue;
                }
                tValue = tBall.transform.position + new Vector3(randomNum, 0, randomNum);
                break;
            }
            return tValue;
        }
        /// <summary>
        /// Running past the last waypoint resets the index to 0 and rolls 0..9 to pick the next
        /// state. Level 2 hunts on 0..2 (30%), level 3 on 0..4 (50%), level 4 on 0..6 (70%) and
        /// level 5 always; level 1 always returns to hanging out. With a null path the value is
        /// stored as given.
        /// </summary>
        void SetPathSub(int value)
        {
            if (vectorPath != null && value >= vectorPath.Count)
            {
                _pathIndex = 0;
                int tRandomNum = UnityEngine.Random.Range(0, 10);
                BallAIState ballAIState = BallAIState.HangOutState;
                switch (level)
                {
                    case 2:
                        ballAIState = (tRandomNum <= 2) ? BallAIState.FindTargetState : BallAIState.HangOutState;
                        break;
                    case 3:
                        ballAIState = (tRandomNum <= 4) ? BallAIState.FindTargetState : BallAIState.HangOutState;
                        break;
                    case 4:
                        ballAIState = (tRandomNum <= 6) ? BallAIState.FindTargetState : BallAIState.HangOutState;
                        break;
                    case 5:
                        ballAIState = (tRandomNum <= 9) ? BallAIState.FindTargetState : BallAIState.HangOutState;
                        break;
                }
                FsmBase.SwitchState(ballAIState);
            }
            else
            {
                _pathIndex = value;
            }
        }
    }
}
