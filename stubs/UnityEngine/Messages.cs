// Part of the UnityEngine stand-in (no Unity counterpart): finds and calls a script's messages
// (Awake, Start, Update, ...) by name on its runtime type, public or not, including base classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The method of that name with that many parameters (-1: 0 or 1), searched from the runtime type upwards.</summary>
        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (s_Cache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (parameterCount >= 0 ? n == parameterCount : n <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Cache[key] = found;
            return found;
        }

        /// <summary>Calls a parameterless message; a Start that returns IEnumerator becomes a coroutine.</summary>
        internal static void Call(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            if (m == null) return;
            try
            {
                object r = m.Invoke(target, null);
                if (r is IEnumerator e) Coroutines.Start(target, e, name);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        /// <summary>SendMessage: a method taking the value, or taking nothing. Returns whether one was found.</summary>
        internal static bool SendWithArgument(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, 1);
            object[] args;
            if (m != null)
            {
                args = new[] { value };
            }
            else
            {
                m = Find(target.GetType(), name, 0);
                args = null;
            }
            if (m == null) return false;
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator e) Coroutines.Start(target, e, name);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            return true;
        }

        internal static IEnumerator InvokeForEnumerator(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, -1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            try
            {
                return (IEnumerator)m.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
                return null;
            }
        }
    }
}
