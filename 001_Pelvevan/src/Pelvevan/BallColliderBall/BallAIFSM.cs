/*
 * Defines the ball AI state machine type and three of its states. Each state reports its
 * BallAIState ID and gets the owning BallAI back from the machine's userData. Of these, only the
 * attack state steers: it advances to the next waypoint when close enough and then refreshes the
 * joystick direction.
 */
using Pelvevan.BallColliderBall;
using Pelvevan.Main;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class BallAIFSM : FSMBase
    {
    }

    public class BallSuicide : FSMState
    {
        public override object GetStateID()
        {
            return BallAIState.Suicide;
        }

        public override void OnUpdate(FSMBase fsmBase)
        {
            BallAI curBallAI = fsmBase.userData as BallAI;
        }
    }

    public class BallDeadState : FSMState
    {
        public override object GetStateID()
        {
            return BallAIState.DeadState;
        }
    }

    public class BallAttackState : FSMState
    {
        public override object GetStateID()
        {
            return BallAIState.AttackState;
        }
        public override void OnUpdate(FSMBase fsmBase)
        {
            base.OnUpdate(fsmBase);
            BallAI curBallAI = fsmBase.userData as BallAI;
            Vector3 location = curBallAI.vectorPath[curBallAI.pathIndex];
            Vector3 curPos = curBallAI.transform.position;
            // Height is ignored, so a waypoint 1 unit ahead and 10 units above still counts as
            // reached, being under 1.5 away.
            curPos.y = location.y;
            if (Vector3.Distance(curPos, location) < 1.5f)
            {
                // Incrementing through the property lets BallAI wrap the index and reroll the
                // state at the end of the path.
                curBallAI.pathIndex++;
            }
            curBallAI.SetJoystickDir();
        }
    }
}
