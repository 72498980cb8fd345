/*
 * The Gather task state; it only reports its own state id.
 */
namespace Pelvevan.BallColliderBall
{
    public class TaskTimeLimitGather : FSMState
    {
        public override object GetStateID()
        {
            return TaskAndAchivevmentData.TaskTimeLimitTypeEnum.Gather;
        }
    }
}
