// Part of the UnityEngine stand-in (no Unity counterpart): Object.Instantiate's deep copy.
// A GameObject tree is copied with all its components. On game scripts the serialized fields (public or
// [SerializeField], inherited ones included) are copied; on the stand-in's own components every field is.
// References to objects inside the copied tree are remapped into the copy (also inside arrays, List<>
// and [Serializable] classes); references outside stay. Other fields keep their initial values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Implemented by stand-in objects that own mutable state a plain field copy would share.</summary>
    internal interface ICloneFixup
    {
        void AfterClone();
    }

    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_StubAssembly = typeof(Object).Assembly;
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source == null && original is Component sc) source = sc.gameObject;
            if (source == null) return CloneAsset(original);

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyTree(source.m_Transform, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, map);
                if (p.Key is Behaviour sb) ((Behaviour)p.Value).m_Enabled = sb.m_Enabled;
                if (p.Value is ICloneFixup fix) fix.AfterClone();
            }

            Transform t = copy.m_Transform;
            if (parent != null)
            {
                Vector3 worldPos = source.m_Transform.position;
                Quaternion worldRot = source.m_Transform.rotation;
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldPositionStays)
                {
                    t.position = worldPos;
                    t.rotation = worldRot;
                }
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;

            foreach (Object o in map.Values)
            {
                if (o is GameObject go) EngineLoop.Register(go);
                else if (o is MonoBehaviour mb) EngineLoop.Register(mb);
            }
            EngineLoop.LiveStateChanged(copy, false);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(Transform src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            Transform dt = Transform.CreateBare(src is RectTransform);
            dt.m_LocalPosition = src.m_LocalPosition;
            dt.m_LocalRotation = src.m_LocalRotation;
            dt.m_LocalScale = src.m_LocalScale;
            if (src is RectTransform sr)
            {
                RectTransform dr = (RectTransform)dt;
                dr.m_AnchorMin = sr.m_AnchorMin;
                dr.m_AnchorMax = sr.m_AnchorMax;
                dr.m_SizeDelta = sr.m_SizeDelta;
                dr.m_Pivot = sr.m_Pivot;
            }
            GameObject sg = src.m_GameObject;
            GameObject dg = new GameObject(sg.name, dt);
            dg.m_ActiveSelf = sg.m_ActiveSelf;
            dg.layer = sg.layer;
            dg.tag = sg.tag;
            map[sg] = dg;
            map[src] = dt;
            foreach (Component c in sg.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component dc = Create(c.GetType());
                dc.m_GameObject = dg;
                dg.m_Components.Add(dc);
                map[c] = dc;
                pairs.Add(new KeyValuePair<Component, Component>(c, dc));
            }
            foreach (Transform child in src.m_Children)
            {
                if (child.m_GameObject.m_Destroyed) continue;
                GameObject cd = CopyTree(child, map, pairs);
                cd.m_Transform.m_Parent = dt;
                dt.m_Children.Add(cd.m_Transform);
            }
            return dg;
        }

        static Component Create(Type type)
        {
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            catch (Exception)
            {
                Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
                c.AssignNewInstanceId();
                if (c is Behaviour b) b.m_Enabled = true;
                return c;
            }
        }

        static Object CloneAsset(Object original)
        {
            Object copy = original.ShallowCopy();
            copy.AssignNewInstanceId();
            copy.name = original.name + "(Clone)";
            if (copy is ICloneFixup fix) fix.AfterClone();
            return copy;
        }

        static bool IsStub(Type t)
        {
            return t.Assembly == s_StubAssembly;
        }

        static List<FieldInfo> FieldsOf(Type type)
        {
            if (s_Fields.TryGetValue(type, out List<FieldInfo> cached)) return cached;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (IsStub(t) || IsSerialized(f)) list.Add(f);
                }
            }
            s_Fields[type] = list;
            return list;
        }

        /// <summary>Whether the engine would serialize this field of a game type.</summary>
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }

        static bool IsSerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(object)) return false;
            // Any struct that is not generic counts as serialized here, with or without
            // [Serializable]. Unity serializes a struct of game code only when it carries
            // [Serializable].
            if (t.IsValueType) return !t.IsGenericType;
            if (IsStub(t)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType()))
            {
                f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
            }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy. Unity's serializer would give a null field of a
            // [Serializable] class type a new default instance instead.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate) return v;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                Type et = t.GetElementType();
                if (!et.IsValueType && et != typeof(string))
                {
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CloneValue(item, map, depth + 1));
                return list;
            }
            if (v is IDictionary d && t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d) dict[e.Key] = CloneValue(e.Value, map, depth + 1);
                return dict;
            }
            if (v is Events.UnityEventBase ev) return ev.CloneRemapped(x => map.TryGetValue(x, out Object y) ? y : x);
            if (depth < 8 && (IsStub(t) || (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)))
            {
                object copy;
                try
                {
                    copy = Activator.CreateInstance(t, true);
                }
                catch (Exception)
                {
                    copy = RuntimeHelpers.GetUninitializedObject(t);
                }
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    foreach (FieldInfo f in bt.GetFields(Flags))
                    {
                        if (f.IsStatic || f.IsLiteral) continue;
                        if (!IsStub(bt) && !IsSerialized(f)) continue;
                        f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
                    }
                }
                return copy;
            }
            return v;
        }
    }
}
