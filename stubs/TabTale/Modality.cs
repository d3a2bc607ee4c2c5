// Stand-in for TabTale's modal pop-up manager (TabTale.IModalityManager, ModalityManager,
// AppModalHandle, IModalHandle, AppModalView, IModalMaskType): instantiates pop-up prefabs from
// Resources under a pop-up root in the current scene, each masked one over a screen-wide mask, and
// closes them.
using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
    public enum IModalMaskType
    {
        Masked,
        NonMasked,
    }

    /// <summary>
    /// An open pop-up: Parent is the instantiated prefab.
    /// </summary>
    public interface IModalHandle
    {
        GameObject Parent { get; }

        string PrefabPath { get; }

        IModalMaskType MaskType { get; }
    }

    /// <summary>
    /// A request for a pop-up: the Resources path of its prefab and its mask.
    /// </summary>
    public class AppModalHandle : IModalHandle
    {
        public AppModalHandle(string prefabPath, IModalMaskType maskType)
        {
            PrefabPath = prefabPath;
            MaskType = maskType;
        }

        public string PrefabPath { get; private set; }

        public IModalMaskType MaskType { get; private set; }

        public GameObject Parent { get; internal set; }

        /// <summary>
        /// Whether the pop-up was shown over the others (Add's overlay argument).
        /// </summary>
        public bool IsOverlay { get; internal set; }
    }

    public interface IModalityManager
    {
        IModalHandle Add(AppModalHandle handle, bool isOverlay, bool closeOthers);

        void CloseAllModals();

        int Count { get; }

        bool HasOpen { get; }
    }

    /// <summary>
    /// Add() instantiates <c>Resources.Load&lt;GameObject&gt;(prefabPath)</c> under a "PopupRoot"
    /// object of the current scene (made when first needed) and gives the instance an
    /// AppModalView if it has none. CloseAllModals() closes every open one.
    /// </summary>
    public class ModalityManager : IModalityManager
    {
        public const string PopupRootName = "PopupRoot";

        private readonly List<AppModalHandle> m_Open = new List<AppModalHandle>();
        private GameObject m_PopupRoot;

        public int Count
        {
            get
            {
                Prune();
                return m_Open.Count;
            }
        }

        public bool HasOpen
        {
            get { return Count > 0; }
        }

        public IModalHandle Add(AppModalHandle handle, bool isOverlay, bool closeOthers)
        {
            if (closeOthers)
            {
                CloseAllModals();
            }
            GameObject prefab = Resources.Load<GameObject>(handle.PrefabPath);
            if (prefab == null)
            {
                Debug.LogError("ModalityManager: no prefab at " + handle.PrefabPath);
                return handle;
            }
            GameObject instance = Object.Instantiate(prefab);
            instance.name = prefab.name;
            instance.transform.SetParent(GetPopupRoot().transform, false);
            AppModalView view = instance.GetComponent<AppModalView>();
            if (view == null)
            {
                view = instance.AddComponent<AppModalView>();
            }
            view.Manager = this;
            view.Handle = handle;
            if (handle.MaskType == IModalMaskType.Masked)
            {
                view.Mask = new GameObject("PopupMask", typeof(RectTransform));
                view.Mask.transform.SetParent(GetPopupRoot().transform, false);
                view.Mask.transform.SetSiblingIndex(instance.transform.GetSiblingIndex());
                ((RectTransform)view.Mask.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
                view.Mask.AddComponent<UnityEngine.UI.Image>();
            }
            handle.Parent = instance;
            handle.IsOverlay = isOverlay;
            m_Open.Add(handle);
            return handle;
        }

        public void CloseAllModals()
        {
            Prune();
            foreach (AppModalHandle handle in m_Open.ToArray())
            {
                AppModalView view = handle.Parent != null ? handle.Parent.GetComponent<AppModalView>() : null;
                if (view != null)
                {
                    view.Close();
                }
                else if (handle.Parent != null)
                {
                    Object.Destroy(handle.Parent);
                }
            }
            m_Open.Clear();
        }

        internal void OnClosed(AppModalHandle handle)
        {
            m_Open.Remove(handle);
        }

        private void Prune()
        {
            m_Open.RemoveAll(h => h.Parent == null);
        }

        private GameObject GetPopupRoot()
        {
            if (m_PopupRoot == null)
            {
                m_PopupRoot = GameObject.Find(PopupRootName);
                if (m_PopupRoot == null)
                {
                    m_PopupRoot = new GameObject(PopupRootName);
                }
            }
            return m_PopupRoot;
        }
    }

    /// <summary>
    /// The component on an open pop-up; Close() destroys its object and tells the manager. A masked
    /// pop-up has a screen-wide mask just behind it, which takes every touch outside the pop-up and
    /// goes with it.
    /// </summary>
    public class AppModalView : MonoBehaviour
    {
        internal ModalityManager Manager;
        internal AppModalHandle Handle;
        internal GameObject Mask;

        private void OnDestroy()
        {
            if (Mask != null)
            {
                Destroy(Mask);
            }
        }

        public void Close()
        {
            if (Manager != null && Handle != null)
            {
                Manager.OnClosed(Handle);
            }
            Manager = null;
            Destroy(gameObject);
        }
    }
}
