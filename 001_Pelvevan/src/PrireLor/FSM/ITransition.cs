/*
 * A transition links a From state to a To state and is gated by a Condition delegate that returns
 * bool.
 */
namespace PrireLor.FSM
{
    /// <summary>
    /// 用于在状态之间进行转换的接口。
    /// </summary>
    public interface ITransition
    {
        IState From { get; set; }
        IState To { get; set; }
        StateTransitionConditionEventHandle Condition { get; set; }
    }
}
