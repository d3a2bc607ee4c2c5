// Stand-in for StrangeIoC's injection binder (strange.extensions.injector.impl): bindings by type
// (transient, singleton, value), instances on request, and [Inject]/[PostConstruct] injection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace strange.extensions.injector.impl
{
    /// <summary>
    /// How a binding hands out its instance.
    /// </summary>
    public enum InjectionBindingType
    {
        Default,
        Singleton,
        Value,
    }

    /// <summary>
    /// Thrown when an instance is asked for a type with no usable binding.
    /// </summary>
    public class InjectionException : Exception
    {
        public InjectionException(string message)
            : base(message)
        {
        }

        public InjectionException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// One binding: the key type, the type made for it, and how it is handed out.
    /// </summary>
    public interface IInjectionBinding
    {
        /// <summary>
        /// This binding has no name key: StrangeIoC's bindings can also be told apart by a name
        /// given with ToName, which this stub does not offer, so only one binding per type can
        /// exist here.
        /// </summary>
        Type key { get; }
        Type valueType { get; }
        InjectionBindingType type { get; }
        IInjectionBinding To<T>();
        IInjectionBinding To(Type valueType);
        IInjectionBinding ToValue(object value);
        IInjectionBinding ToSingleton();
    }

    internal class InjectionBinding : IInjectionBinding
    {
        internal object m_Value;
        internal bool m_Injected;

        public InjectionBinding(Type key)
        {
            this.key = key;
            this.valueType = key;
            this.type = InjectionBindingType.Default;
        }

        public Type key { get; private set; }

        public Type valueType { get; private set; }

        public InjectionBindingType type { get; private set; }

        public IInjectionBinding To<T>()
        {
            return To(typeof(T));
        }

        public IInjectionBinding To(Type valueType)
        {
            if (valueType == null)
            {
                throw new ArgumentNullException("valueType");
            }
            if (!key.IsAssignableFrom(valueType))
            {
                throw new InjectionException("Cannot bind " + key.FullName + " to " + valueType.FullName + ": it is not assignable.");
            }
            this.valueType = valueType;
            m_Value = null;
            m_Injected = false;
            return this;
        }

        public IInjectionBinding ToValue(object value)
        {
            if (value != null && !key.IsInstanceOfType(value))
            {
                throw new InjectionException("Cannot bind " + key.FullName + " to a value of type " + value.GetType().FullName + ".");
            }
            type = InjectionBindingType.Value;
            m_Value = value;
            m_Injected = false;
            if (value != null)
            {
                valueType = value.GetType();
            }
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            if (type != InjectionBindingType.Value)
            {
                type = InjectionBindingType.Singleton;
            }
            return this;
        }
    }

    /// <summary>
    /// Binds types, hands out instances and injects [Inject] members by their declared type.
    /// </summary>
    public class InjectionBinder
    {
        private readonly Dictionary<Type, InjectionBinding> m_Bindings = new Dictionary<Type, InjectionBinding>();

        private static readonly Dictionary<Type, InjectionPlan> s_Plans = new Dictionary<Type, InjectionPlan>();

        /// <summary>
        /// Binds T (replacing an earlier binding of T). Alone it makes a new T on each request.
        /// </summary>
        public IInjectionBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        public IInjectionBinding Bind(Type key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            InjectionBinding binding = new InjectionBinding(key);
            m_Bindings[key] = binding;
            return binding;
        }

        public void Unbind<T>()
        {
            Unbind(typeof(T));
        }

        public void Unbind(Type key)
        {
            if (key != null)
            {
                m_Bindings.Remove(key);
            }
        }

        public bool HasBinding(Type key)
        {
            return key != null && m_Bindings.ContainsKey(key);
        }

        public IInjectionBinding GetBinding(Type key)
        {
            InjectionBinding binding;
            m_Bindings.TryGetValue(key, out binding);
            return binding;
        }

        /// <summary>
        /// Binds a command argument by value without injecting it (used by the command binder).
        /// </summary>
        internal void BindArgumentValue(Type key, object value)
        {
            InjectionBinding binding = new InjectionBinding(key);
            binding.ToValue(value);
            binding.m_Injected = true;
            m_Bindings[key] = binding;
        }

        /// <summary>
        /// Puts back a binding saved earlier (used by the command binder).
        /// </summary>
        internal void Restore(IInjectionBinding binding)
        {
            InjectionBinding concrete = (InjectionBinding)binding;
            m_Bindings[concrete.key] = concrete;
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T));
        }

        public object GetInstance(Type key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            InjectionBinding binding;
            if (!m_Bindings.TryGetValue(key, out binding))
            {
                throw new InjectionException("InjectionBinder has no binding for " + key.FullName + ". Bind it before it is asked for or injected.");
            }
            switch (binding.type)
            {
                case InjectionBindingType.Value:
                    if (!binding.m_Injected)
                    {
                        binding.m_Injected = true;
                        if (binding.m_Value != null)
                        {
                            InjectInto(binding.m_Value);
                        }
                    }
                    return binding.m_Value;
                case InjectionBindingType.Singleton:
                    if (binding.m_Value == null)
                    {
                        // Stored before injection, so two singletons may inject each other.
                        binding.m_Value = CreateInstance(binding.valueType, key);
                        binding.m_Injected = true;
                        InjectInto(binding.m_Value);
                    }
                    return binding.m_Value;
                default:
                    return InjectInto(CreateInstance(binding.valueType, key));
            }
        }

        /// <summary>
        /// Sets every [Inject] property and field of the target (public or not, inherited too)
        /// from this binder, then calls its [PostConstruct] methods. Returns the target.
        /// </summary>
        public object InjectInto(object target)
        {
            if (target == null)
            {
                return null;
            }
            InjectionPlan plan = GetPlan(target.GetType());
            foreach (PropertyInfo property in plan.Properties)
            {
                property.SetValue(target, ResolveMember(property.PropertyType, property.Name, target));
            }
            foreach (FieldInfo field in plan.Fields)
            {
                field.SetValue(target, ResolveMember(field.FieldType, field.Name, target));
            }
            foreach (MethodInfo method in plan.PostConstructs)
            {
                method.Invoke(target, null);
            }
            return target;
        }

        private object ResolveMember(Type memberType, string memberName, object target)
        {
            if (!HasBinding(memberType))
            {
                throw new InjectionException("Cannot inject " + target.GetType().FullName + "." + memberName + ": InjectionBinder has no binding for " + memberType.FullName + ".");
            }
            return GetInstance(memberType);
        }

        private static object CreateInstance(Type valueType, Type key)
        {
            if (valueType.IsAbstract || valueType.IsInterface)
            {
                throw new InjectionException("Cannot make an instance for " + key.FullName + ": " + valueType.FullName + " is abstract or an interface; bind it To a concrete type or ToValue.");
            }
            try
            {
                // Only a parameterless constructor (public or not) is used here. StrangeIoC's
                // binder can also fill constructor arguments from its bindings, but here a type
                // whose constructors all take parameters ends in the MissingMethodException branch
                // below.
                return Activator.CreateInstance(valueType, true);
            }
            catch (MissingMethodException e)
            {
                throw new InjectionException("Cannot make an instance for " + key.FullName + ": " + valueType.FullName + " has no parameterless constructor.", e);
            }
            catch (TargetInvocationException e)
            {
                throw new InjectionException("The constructor of " + valueType.FullName + " threw: " + e.InnerException.Message, e.InnerException);
            }
        }

        private static InjectionPlan GetPlan(Type type)
        {
            lock (s_Plans)
            {
                InjectionPlan plan;
                if (!s_Plans.TryGetValue(type, out plan))
                {
                    plan = new InjectionPlan(type);
                    s_Plans[type] = plan;
                }
                return plan;
            }
        }

        /// <summary>
        /// The injected members and post-construct methods of one type, base class first.
        /// </summary>
        private class InjectionPlan
        {
            public readonly List<PropertyInfo> Properties = new List<PropertyInfo>();
            public readonly List<FieldInfo> Fields = new List<FieldInfo>();
            public readonly List<MethodInfo> PostConstructs = new List<MethodInfo>();

            public InjectionPlan(Type type)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                List<Type> chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    chain.Insert(0, t);
                }
                HashSet<string> propertyNames = new HashSet<string>();
                HashSet<MethodInfo> postConstructBases = new HashSet<MethodInfo>();
                List<MethodInfo> postConstructs = new List<MethodInfo>();
                // Most derived first, so an override is taken once and a base property hidden
                // by a derived one of the same name is not set twice.
                for (int i = chain.Count - 1; i >= 0; i--)
                {
                    Type t = chain[i];
                    foreach (PropertyInfo property in t.GetProperties(flags))
                    {
                        if (property.IsDefined(typeof(InjectAttribute), true) && property.GetIndexParameters().Length == 0)
                        {
                            if (property.GetSetMethod(true) == null)
                            {
                                throw new InjectionException("[Inject] property " + t.FullName + "." + property.Name + " has no setter.");
                            }
                            if (propertyNames.Add(property.Name))
                            {
                                Properties.Insert(0, property);
                            }
                        }
                    }
                    foreach (FieldInfo field in t.GetFields(flags))
                    {
                        if (field.IsDefined(typeof(InjectAttribute), true))
                        {
                            Fields.Insert(0, field);
                        }
                    }
                    foreach (MethodInfo method in t.GetMethods(flags))
                    {
                        if (method.IsDefined(typeof(PostConstructAttribute), true) && method.GetParameters().Length == 0)
                        {
                            if (postConstructBases.Add(method.GetBaseDefinition()))
                            {
                                postConstructs.Insert(0, method);
                            }
                        }
                    }
                }
                PostConstructs.AddRange(postConstructs);
            }
        }
    }
}
