// Stand-in for StrangeIoC's signal command binder (strange.extensions.command.impl): binds
// commands to a signal so that each dispatch makes, injects and executes them.
using System;
using System.Collections.Generic;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.impl
{
    /// <summary>
    /// The commands bound to one signal instance.
    /// </summary>
    public class CommandBinding
    {
        private readonly CommandBinder m_Binder;
        private readonly List<Type> m_Commands = new List<Type>();

        internal CommandBinding(CommandBinder binder, BaseSignal signal)
        {
            m_Binder = binder;
            this.signal = signal;
            this.listener = OnDispatch;
        }

        public BaseSignal signal { get; private set; }

        internal Action<object[]> listener { get; private set; }

        /// <summary>
        /// This stub only adds commands that all run, in binding order, on every dispatch;
        /// StrangeIoC's command bindings also offer Once and InSequence, which are not here.
        /// </summary>
        public CommandBinding To<TCommand>() where TCommand : Command
        {
            return To(typeof(TCommand));
        }

        public CommandBinding To(Type commandType)
        {
            if (!typeof(Command).IsAssignableFrom(commandType))
            {
                throw new InjectionException(commandType.FullName + " is not a Command.");
            }
            if (!m_Commands.Contains(commandType))
            {
                m_Commands.Add(commandType);
            }
            return this;
        }

        private void OnDispatch(object[] args)
        {
            foreach (Type commandType in m_Commands.ToArray())
            {
                m_Binder.RunCommand(commandType, signal, args);
            }
        }
    }

    /// <summary>
    /// Binds commands to signals taken from the injection binder (bound as singletons if not
    /// bound yet). On dispatch a new command is made; while it is injected the signal's arguments
    /// are bound by their declared and runtime types; then Execute() runs.
    /// </summary>
    public class CommandBinder
    {
        private readonly InjectionBinder m_InjectionBinder;
        private readonly Dictionary<Type, CommandBinding> m_Bindings = new Dictionary<Type, CommandBinding>();

        public CommandBinder(InjectionBinder injectionBinder)
        {
            if (injectionBinder == null)
            {
                throw new ArgumentNullException("injectionBinder");
            }
            m_InjectionBinder = injectionBinder;
        }

        public CommandBinding Bind<TSignal>() where TSignal : BaseSignal
        {
            return Bind(typeof(TSignal));
        }

        public CommandBinding Bind(Type signalType)
        {
            CommandBinding binding;
            if (m_Bindings.TryGetValue(signalType, out binding))
            {
                return binding;
            }
            if (!m_InjectionBinder.HasBinding(signalType))
            {
                m_InjectionBinder.Bind(signalType).ToSingleton();
            }
            BaseSignal signal = m_InjectionBinder.GetInstance(signalType) as BaseSignal;
            if (signal == null)
            {
                throw new InjectionException(signalType.FullName + " is not a signal.");
            }
            binding = new CommandBinding(this, signal);
            signal.AddBaseListener(binding.listener);
            m_Bindings[signalType] = binding;
            return binding;
        }

        public void Unbind<TSignal>() where TSignal : BaseSignal
        {
            Unbind(typeof(TSignal));
        }

        public void Unbind(Type signalType)
        {
            CommandBinding binding;
            if (m_Bindings.TryGetValue(signalType, out binding))
            {
                binding.signal.RemoveBaseListener(binding.listener);
                m_Bindings.Remove(signalType);
            }
        }

        public bool HasBinding(Type signalType)
        {
            return m_Bindings.ContainsKey(signalType);
        }

        internal void RunCommand(Type commandType, BaseSignal signal, object[] args)
        {
            Command command = (Command)Activator.CreateInstance(commandType, true);
            command.data = args;
            InjectWithArguments(command, signal.GetTypes(), args);
            command.Execute();
        }

        private void InjectWithArguments(Command command, Type[] declaredTypes, object[] args)
        {
            // Earlier bindings of the argument types are put back after the injection.
            Dictionary<Type, IInjectionBinding> saved = new Dictionary<Type, IInjectionBinding>();
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    Type declared = i < declaredTypes.Length ? declaredTypes[i] : null;
                    if (declared != null)
                    {
                        BindArgument(declared, args[i], saved);
                    }
                    if (args[i] != null && args[i].GetType() != declared)
                    {
                        BindArgument(args[i].GetType(), args[i], saved);
                    }
                }
                m_InjectionBinder.InjectInto(command);
            }
            finally
            {
                foreach (KeyValuePair<Type, IInjectionBinding> pair in saved)
                {
                    m_InjectionBinder.Unbind(pair.Key);
                    if (pair.Value != null)
                    {
                        m_InjectionBinder.Restore(pair.Value);
                    }
                }
            }
        }

        private void BindArgument(Type type, object value, Dictionary<Type, IInjectionBinding> saved)
        {
            if (!saved.ContainsKey(type))
            {
                saved[type] = m_InjectionBinder.GetBinding(type);
            }
            m_InjectionBinder.BindArgumentValue(type, value);
        }
    }
}
