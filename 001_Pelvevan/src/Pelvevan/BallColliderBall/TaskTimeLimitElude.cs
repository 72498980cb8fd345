/*
 * The Elude task state; it only reports its own state id.
 */
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class TaskTimeLimitElude : FSMState
    {
        public override object GetStateID()
        {
            return TaskAndAchivevmentData.TaskTimeLimitTypeEnum.Elude;
        }
    }
}
