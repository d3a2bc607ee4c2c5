// Part of the UnityEngine stand-in (no Unity counterpart): stands in for scene data a builder left out.
// FillPlaceholders gives every null serialized field (public or [SerializeField], inherited ones included) of an
// engine type on the game's scripts a blank placeholder: GameObject / Transform / component fields get a child
// object named after the field (carrying that component), asset fields (Sprite, Material, AudioClip, Texture,
// RuntimeAnimatorController, AnimationClip, Mesh, ...) a blank asset named after the field.
// Fields of the game's own types, arrays and lists are left alone.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class SceneData
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_Stubs = typeof(Object).Assembly;

        static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>
        {
            { typeof(Graphic), typeof(Image) },
            { typeof(MaskableGraphic), typeof(Image) },
            { typeof(Selectable), typeof(Button) },
            { typeof(Collider), typeof(BoxCollider) },
            { typeof(Renderer), typeof(MeshRenderer) },
            { typeof(Texture), typeof(Texture2D) },
        };

        public static void FillPlaceholders(GameObject root)
        {
            if (root == null) return;
            foreach (GameObject go in EngineLoop.Subtree(root, true))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c == null || c.GetType().Assembly == s_Stubs) continue;
                    Fill(c);
                }
            }
        }

        static void Fill(Component script)
        {
            for (Type t = script.GetType(); t != null && t.Assembly != s_Stubs; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsLiteral) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    Type ft = f.FieldType;
                    if (!typeof(Object).IsAssignableFrom(ft) || ft.Assembly != s_Stubs) continue;
                    object current = f.GetValue(script);
                    if (current is Object existing && existing) continue;
                    Object placeholder = Make(script.gameObject, ft, f.Name);
                    if (placeholder != null) f.SetValue(script, placeholder);
                }
            }
        }

        static Object Make(GameObject owner, Type type, string name)
        {
            if (s_Concrete.TryGetValue(type, out Type concrete)) type = concrete;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
                bool ui = owner.transform is RectTransform || type == typeof(RectTransform) || typeof(Graphic).IsAssignableFrom(type) || typeof(Selectable).IsAssignableFrom(type);
                GameObject child = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
                child.transform.SetParent(owner.transform, false);
                if (type == typeof(GameObject)) return child;
                if (typeof(Transform).IsAssignableFrom(type)) return child.transform;
                return child.AddComponent(type);
            }
            if (type.IsAbstract) return null;
            return Resources.MakePlaceholder(type, name);
        }
    }
}
