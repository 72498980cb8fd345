/*
 * A state whose resources come from an optional CacheCenter cc; it ticks the center on each update
 * and clears it when the state ends. cc stays null unless a subclass sets it, and every use checks
 * for that.
 */
namespace PrireLor.Common
{
    public class LogicBlockBase : StateBase<string>
    {
        protected CacheCenter cc;
        public bool clearing;

        public LogicBlockBase(string id) : base(id)
        {
        }

        public T GetRes<T>(string key) where T : CacheBase
        {
            if (cc == null)
            {
                return null;
            }

            // A missing key gives null; an entry of another type throws InvalidCastException.
            return (T)cc.Get(key);
        }

        public bool HaveCache
        {
            get
            {
                if (cc == null)
                {
                    return false;
                }

                return cc.HaveData;
            }
        }
        #region FSM
        public override void OnUpdate()
        {
            base.OnUpdate();
            if (cc != null)
            {
                cc.OnUpdate();
            }
        }

        public override void OnEnd()
        {
            base.OnEnd();
            if (cc != null)
            {
                // clearing stays true until Clear calls back, and LogicBlockMgr reads it to keep
                // updating this block.
                clearing = true;
                cc.Clear(() =>
                {
                    clearing = false;
                });
            }
        }
        #endregion
    }
}
