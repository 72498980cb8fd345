/*
 * Switches between logic blocks held in one static StateMachine keyed by name. It also keeps
 * ticking a block that was left while that block's cache is still being released. Parameter
 * carries a value for the block being entered.
 */
namespace PrireLor.Common
{
    public class LogicBlockMgr
    {
        static StateMachine<string> _stateMachine = new StateMachine<string>();

        static object _parameter = null;
        static LogicBlockBase LastCloseBlock = null;

        public static LogicBlockBase CurBlock
        {
            get
            {
                return (LogicBlockBase)_stateMachine.CurState;
            }
        }

        public static void AddState(LogicBlockBase state)
        {
            _stateMachine.AddState(state);
        }

        public static LogicBlockBase Goto(string name)
        {
            LogicBlockBase olb = (LogicBlockBase)_stateMachine.CurState;
            // Going to the current block returns it without switching.
            if (olb != null)
            if (olb.Id == name)
            {
                return olb;
            }
            

            if(olb!=null)
            if (olb.HaveCache)
            {
                LastCloseBlock = olb;
            }

            _stateMachine.GoState(name);
            // Parameter is cleared after every switch, so a value set before Goto is visible only
            // during GoState.
            _parameter = null;
            return (LogicBlockBase)_stateMachine.CurState;
        }


        public static object Parameter
        {
            get
            {
                return _parameter;
            }
            set
            {
                _parameter = value;
            }
        }

        public static void OnUpdate()
        {
            _stateMachine.OnUpdate();

            // The left block gets its own OnUpdate, including its CacheCenter, only while clearing
            // is true, and is dropped on the first update after that.
            if (LastCloseBlock != null)
            {
                if (LastCloseBlock.clearing)
                {
                    LastCloseBlock.OnUpdate();
                }
                else
                {
                    LastCloseBlock = null;
                }
            }
        }
    }
}
