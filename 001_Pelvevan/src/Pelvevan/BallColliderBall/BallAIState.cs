/*
 * Drives a computer-controlled ball through three states of a finite state machine: wandering,
 * choosing a target, and chasing a target along a path. Each state reads its BallAI from
 * fsmBase.userData and asks its seeker for a path. The path callback writes vectorPath and resets
 * pathIndex on the BallAI, and the per-frame updates then step pathIndex forward before calling
 * SetJoystickDir. A failed path in any state switches the machine to Suicide.
 */
using System.Collections.Generic;
using UnityEngine;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// AI闲逛
    /// </summary>
    public class BallHangOutState : FSMState
    {
        /// <summary>
        /// Seconds spent heading for the current waypoint; it resets on each advance, so it caps
        /// the time spent on any one waypoint.
        /// </summary>
        private float hangOutTime = 0;                      //AI闲逛的时间
        /// <summary>
        /// Stays false until the path callback has stored a path, so OnUpdate never indexes
        /// vectorPath before it exists.
        /// </summary>
        private bool isReadyHangOutPath = false;            //是否准备闲逛PATH
        public override object GetStateID()
        {
            return BallAIState.HangOutState;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            BallAI fsmAI = fsmBase.userData as BallAI;
            // Clears any time left over from an earlier visit to this state.
            hangOutTime = 0;
            Vector3 randomBornPos = fsmAI.ballGameManage.gameScene.GetRandomBornPos();
            // Wanders towards a random spawn position taken from the scene rather than towards
            // another ball.
            fsmAI.seeker.StartPath(fsmAI.transform.position, randomBornPos, (path) =>
            {
                if (path.error)
                {
                    fsmAI.FsmBase.SwitchState(BallAIState.Suicide);
                    return;
                }
                fsmAI.pathIndex = 0;
                fsmAI.vectorPath = path.vectorPath;
                isReadyHangOutPath = true;
            });
        }

        public override void OnUpdate(FSMBase fsmBase)
        {
            base.OnUpdate(fsmBase);
            if (isReadyHangOutPath == false)
                return;
            BallAI fsmAI = fsmBase.userData as BallAI;
            var p1 = fsmAI.vectorPath[fsmAI.pathIndex];
            var p2 = fsmAI.transform.position;
            // Copying the waypoint's height makes the test horizontal only: a ball at height 0.5
            // that is 1 unit sideways from a waypoint at height 0 measures 1, under 1.5, and
            // advances.
            p2.y = p1.y;
            hangOutTime += Time.deltaTime;


            // Moves to the next waypoint once the ball is within 1.5 units, or after 5 seconds
            // even if it never got there.
            if (Vector3.Distance(p2, p1) < 1.5f || hangOutTime >= 5f)
            {
                hangOutTime = 0;
                fsmAI.pathIndex++;
            }

            fsmAI.SetJoystickDir();
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);
            isReadyHangOutPath = false;
        }
    }

    /// <summary>
    /// AI寻找目标
    /// </summary>
    public class BallFindTargetState : FSMState
    {
        /// <summary>
        /// Looks up the shared game manager's dictionary of ball inputs on every access instead of
        /// caching it.
        /// </summary>
        private Dictionary<int, BallInputBase> ballInputDict => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage.ballInputDict;
        public override object GetStateID()
        {
            return BallAIState.FindTargetState;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            BallAI fsmAI = fsmBase.userData as BallAI;
            // Draws num in [0, Count) and uses it as a dictionary key, so this lookup needs every
            // key from 0 to Count-1 to be present.
            int num = Random.Range(0, ballInputDict.Count);
            fsmAI.enemyBallInput = ballInputDict[num].GetComponent<BallInputBase>();
            // If the pick is itself or a dead ball, this state does not retry; it falls back to
            // wandering.
            if (fsmAI.selfBallInput == fsmAI.enemyBallInput || fsmAI.enemyBallInput.dataSystem.isDead == true)
            {
                fsmAI.enemyBallInput = null;
                fsmAI.FsmBase.SwitchState(BallAIState.HangOutState);
                return;
            }
            fsmAI.seeker.StartPath(fsmAI.transform.position, fsmAI.enemyBallInput.transform.position, (path) =>
             {
                 if (path.error)
                 {
                     fsmAI.FsmBase.SwitchState(BallAIState.Suicide);
                     return;
                 }
                 fsmAI.pathIndex = 0;
                 fsmAI.vectorPath = path.vectorPath;
                 // The attack state only starts once a path to the enemy exists, with pathIndex
                 // already at 0.
                 fsmAI.FsmBase.SwitchState(BallAIState.AttackState);
             });
        }
    }

    /// <summary>
    /// AI前往弹道
    /// </summary>
    public class BallGoBallisticState : FSMState
    {
        private BallAI ballAI;
        private Dictionary<int, BallInputBase> ballInputDict => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage.ballInputDict;
        private BallInputBase targetBallInput;

        public override object GetStateID()
        {
            return BallAIState.GoBallisticState;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            ballAI = fsmBase.userData as BallAI;
            // The funnel modifier stays on only while this state is active; OnExit turns it off
            // again.
            ballAI.funnelModifier.enabled = true;
            ballAI.isTestiness = true;
            SearchTarget();
            // SearchTarget may already have switched to wandering when no target exists, and then
            // no path is requested.
            if (targetBallInput != null) UpdatePath();
        }

        private void SearchTarget()
        {
            // Collects the living balls other than this one into a candidate list.
            List<BallInputBase> ballInputs = new List<BallInputBase>();

            BallInputBase ballPlayerInput = ballAI.ballGameManage.ballPlayerInput;
            foreach (var dict in ballInputDict)
            {
                var ballInput = dict.Value;
                if (ballInput != ballAI.selfBallInput && ballInput.dataSystem.isDead == false)
                {
                    int seatIndex = 0;
                    if (ballInputs.Count > 0)
                        seatIndex = Random.Range(0, 2) == 0 ? 0 : ballInputs.Count - 1;
                    ballInputs.Insert(seatIndex, ballInput);
                }
            }
            // With no living opponent, the state gives up and wanders.
            if (ballInputs.Count == 0)
            {
                ballAI.FsmBase.SwitchState(BallAIState.HangOutState);
                return;
            }
            // The final target is picked uniformly from the candidates, whatever their order.
            targetBallInput = ballInputs[Random.Range(0, ballInputs.Count)];
        }

        public override void OnUpdate(FSMBase fsmBase)
        {
            // Picks a new target as soon as the current one is missing or dead, and skips steering
            // for that frame.
            if (targetBallInput == null || targetBallInput.dataSystem.isDead)
            {
                SearchTarget();
                return;
            }
            // Waits until a path callback has filled vectorPath.
            if (ballAI.vectorPath == null || ballAI.vectorPath.Count == 0)
            {
                return;
            }
            var p1 = ballAI.vectorPath[ballAI.pathIndex];
            var p2 = ballAI.transform.position;
            p2.y = p1.y;
            if (Vector3.Distance(p2, p1) < 1.5f)
            {
                // At the last waypoint it asks for a fresh path to the target's current position.
                // For example, with 5 waypoints and pathIndex 4, it requests a path and pathIndex
                // becomes 0 and then 1. The new path only replaces vectorPath once the callback
                // runs.
                if (ballAI.vectorPath.Count - ballAI.pathIndex <= 1)
                {
                    UpdatePath();
                    ballAI.pathIndex = 0;
                }
                ballAI.pathIndex++;
            }
            ballAI.SetJoystickDir();
        }

        private void UpdatePath()
        {
            // Each call routes from the ball's present position to the target's present position,
            // so the target can be followed as it moves.
            ballAI.seeker.StartPath(ballAI.transform.position, targetBallInput.transform.position, (path) =>
            {
                if (path.error)
                {
                    ballAI.FsmBase.SwitchState(BallAIState.Suicide);
                    return;
                }
                ballAI.vectorPath = path.vectorPath;
            });
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);
            ballAI.funnelModifier.enabled = false;
        }
    }
}
