/*
 * A state of the PrireLor.FSM machine, as transitions (ITransition) link them and the state event
 * handlers receive them.
 */
namespace PrireLor.FSM
{
    public interface IState
    {
    }
}
