// Stand-in for StrangeIoC's command base class (strange.extensions.command.impl.Command).
using strange.extensions.injector.impl;

namespace strange.extensions.command.impl
{
    /// <summary>
    /// A unit of work made, injected and executed by the command binder when its signal fires.
    /// Retain() marks it as still running (e.g. across a coroutine) until Release().
    /// </summary>
    public class Command
    {
        [Inject]
        public InjectionBinder injectionBinder { get; set; }

        public bool retain { get; private set; }

        public bool cancelled { get; private set; }

        /// <summary>
        /// The arguments of the dispatch that made this command.
        /// </summary>
        public object[] data { get; set; }

        public virtual void Execute()
        {
        }

        public virtual void Retain()
        {
            retain = true;
        }

        public virtual void Release()
        {
            retain = false;
        }

        public virtual void Cancel()
        {
            cancelled = true;
        }
    }
}
