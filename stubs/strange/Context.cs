// Stand-in for StrangeIoC's context (strange.extensions.context.impl.Context): the holder of an
// injection binder and a command binder; firstContext is the app-wide one.
using strange.extensions.command.impl;
using strange.extensions.injector.impl;

namespace strange.extensions.context.impl
{
    /// <summary>
    /// Owns one injection binder and one command binder. The binders are bound in the injection
    /// binder itself (as values), so commands and views can inject them. The app's root sets
    /// <see cref="firstContext"/>.
    /// </summary>
    public class Context
    {
        public static Context firstContext;

        public InjectionBinder injectionBinder;

        public CommandBinder commandBinder;

        public Context()
        {
            injectionBinder = new InjectionBinder();
            commandBinder = new CommandBinder(injectionBinder);
            injectionBinder.Bind<InjectionBinder>().ToValue(injectionBinder);
            injectionBinder.Bind<CommandBinder>().ToValue(commandBinder);
            injectionBinder.Bind<Context>().ToValue(this);
        }
    }
}
