/*
 * The Journey task state; it only reports its own state id.
 */
namespace Pelvevan.BallColliderBall
{
    public class TaskTimeLimitJourney : FSMState
    {
        public override object GetStateID()
        {
            return TaskAndAchivevmentData.TaskTimeLimitTypeEnum.Journey;
        }
    }
}
