/*
 * The state machine type for limited-time tasks; it adds nothing to FSMBase.
 */
namespace Pelvevan.BallColliderBall
{
    public class TaskTimeLimitFSM : FSMBase
    {
    }
}
