/*
 * Base for states that keep a reference to their owning manager; subclasses must supply execute,
 * and cleanUp does nothing unless overridden.
 */
namespace Telvimex.BLELib.Profile.Core
{
    public abstract class AbstractState<T> : IState
    {
        public virtual T stateMgr { get; set; }

        protected AbstractState(T mgr)
        {
            stateMgr = mgr;
        }

        public abstract void execute();

        public virtual void cleanUp() { }
    }
}
