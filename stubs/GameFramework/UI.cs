// Stand-in for UnityGameFramework.Runtime's UI: UIComponent, UIForm, UIFormLogic,
// UIGroupHelperBase and OpenUIFormSuccessEventArgs (and GameFramework.UI's IUIGroup, bare here: it
// keeps that namespace, which the game imports).
// Groups are children of UIInstanceRoot, each carrying the group helper. OpenUIForm returns a new
// serial id at once; on a later frame (IsLoadingUIForm until then) the form opens: a closed
// instance of the same asset is reused, or the view is instantiated under its group (OnInit once
// per instance), then OnOpen, the group's depth/cover/reveal callbacks, and
// OpenUIFormSuccessEventArgs is fired (queued) with the caller's user data. Open forms get
// OnUpdate every frame. CloseUIForm gives OnCover/OnPause,
// OnClose (the object is deactivated) and keeps the instance for reuse. Covered forms are not
// paused (the forms are opened without pausing the ones they cover).
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Event;
using GameFramework.UI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace GameFramework.UI
{
    public interface IUIGroup
    {
    }
}

namespace UnityGameFramework.Runtime
{
    public abstract class UIGroupHelperBase : MonoBehaviour
    {
        public abstract void SetDepth(int depth);
    }

    /// <summary>
    /// Base of every form's script (the component on the form's root). The base callbacks show
    /// the form on open and resume and hide it on close and pause.
    /// </summary>
    public abstract class UIFormLogic : MonoBehaviour
    {
        public UIForm UIForm
        {
            get
            {
                return GetComponent<UIForm>();
            }
        }

        protected internal virtual void OnInit(object userData)
        {
        }

        protected internal virtual void OnOpen(object userData)
        {
            gameObject.SetActive(true);
        }

        protected internal virtual void OnClose(object userData)
        {
            gameObject.SetActive(false);
        }

        protected internal virtual void OnPause()
        {
            gameObject.SetActive(false);
        }

        protected internal virtual void OnResume()
        {
            gameObject.SetActive(true);
        }

        protected internal virtual void OnCover()
        {
        }

        protected internal virtual void OnReveal()
        {
        }

        protected internal virtual void OnRefocus(object userData)
        {
        }

        protected internal virtual void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
        }

        protected internal virtual void OnDepthChanged(int uiGroupDepth, int depthInUIGroup)
        {
        }
    }

    public sealed class UIForm : MonoBehaviour
    {
        internal UIComponent.UIGroup m_Group;
        internal bool m_Covered;
        internal bool m_Paused;

        public int SerialId
        {
            get;
            internal set;
        }

        public string UIFormAssetName
        {
            get;
            internal set;
        }

        public UIFormLogic Logic
        {
            get;
            internal set;
        }
    }

    public sealed class OpenUIFormSuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(OpenUIFormSuccessEventArgs).GetHashCode();

        public OpenUIFormSuccessEventArgs(UIForm uiForm, object userData)
        {
            UIForm = uiForm;
            UserData = userData;
        }

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public UIForm UIForm
        {
            get;
            private set;
        }

        public object UserData
        {
            get;
            private set;
        }

        public override void Clear()
        {
        }
    }

    public sealed class UIComponent : GameFrameworkComponent
    {
        internal sealed class UIGroup : IUIGroup
        {
            public string Name
            {
                get;
                set;
            }

            public int Depth
            {
                get;
                set;
            }

            public Transform Root;

            /// <summary>
            /// Open forms, the top one first.
            /// </summary>
            public readonly List<UIForm> Forms = new List<UIForm>();
        }

        private sealed class OpenRequest
        {
            public int SerialId;
            public string AssetName;
            public UIGroup Group;
            public object UserData;
            public int Frame;
        }

        private readonly List<UIGroup> m_Groups = new List<UIGroup>();
        private readonly List<OpenRequest> m_Requests = new List<OpenRequest>();
        private readonly Dictionary<string, List<UIForm>> m_InstancePool = new Dictionary<string, List<UIForm>>();
        private int m_Serial;

        /// <summary>
        /// The Transform under which the group objects are made (the "UIForm" canvas).
        /// </summary>
        public Transform UIInstanceRoot
        {
            get;
            set;
        }

        /// <summary>
        /// The UIGroupHelperBase type each new group object gets (the game's UGuiGroupHelper).
        /// </summary>
        public Type UIGroupHelperType
        {
            get;
            set;
        }

        public bool AddUIGroup(string uiGroupName, int depth)
        {
            if (GetGroup(uiGroupName) != null)
            {
                return false;
            }

            GameObject groupObject = new GameObject(string.Format("UI Group - {0}", uiGroupName));
            groupObject.transform.SetParent(UIInstanceRoot, false);
            if (UIGroupHelperType != null)
            {
                ((UIGroupHelperBase)groupObject.AddComponent(UIGroupHelperType)).SetDepth(depth);
            }

            m_Groups.Add(new UIGroup { Name = uiGroupName, Depth = depth, Root = groupObject.transform });
            m_Groups.Sort((a, b) => a.Depth.CompareTo(b.Depth));
            return true;
        }

        public int OpenUIForm(string uiFormAssetName, string uiGroupName, object userData)
        {
            UIGroup group = GetGroup(uiGroupName);
            if (group == null)
            {
                throw new GameFrameworkException(string.Format("UI group '{0}' is not exist.", uiGroupName));
            }

            m_Serial++;
            m_Requests.Add(new OpenRequest { SerialId = m_Serial, AssetName = uiFormAssetName, Group = group, UserData = userData, Frame = Time.frameCount });
            return m_Serial;
        }

        /// <summary>
        /// A form still loading is dropped; an unknown serial id throws, as the framework does.
        /// </summary>
        public void CloseUIForm(int serialId)
        {
            int index = m_Requests.FindIndex(r => r.SerialId == serialId);
            if (index >= 0)
            {
                m_Requests.RemoveAt(index);
                return;
            }

            UIForm uiForm = GetUIForm(serialId);
            if (uiForm == null)
            {
                throw new GameFrameworkException(string.Format("Can not find UI form '{0}'.", serialId));
            }

            UIGroup group = uiForm.m_Group;
            group.Forms.Remove(uiForm);
            uiForm.m_Group = null;
            if (!uiForm.m_Covered)
            {
                uiForm.m_Covered = true;
                uiForm.Logic.OnCover();
            }

            if (!uiForm.m_Paused)
            {
                uiForm.m_Paused = true;
                uiForm.Logic.OnPause();
            }

            uiForm.Logic.OnClose(null);
            Refresh(group);
            List<UIForm> pool;
            if (!m_InstancePool.TryGetValue(uiForm.UIFormAssetName, out pool))
            {
                pool = new List<UIForm>();
                m_InstancePool.Add(uiForm.UIFormAssetName, pool);
            }

            pool.Add(uiForm);
        }

        public bool HasUIForm(int serialId)
        {
            return GetUIForm(serialId) != null;
        }

        public bool IsLoadingUIForm(int serialId)
        {
            return m_Requests.Exists(r => r.SerialId == serialId);
        }

        public UIForm GetUIForm(int serialId)
        {
            foreach (UIGroup group in m_Groups)
            {
                foreach (UIForm uiForm in group.Forms)
                {
                    if (uiForm.SerialId == serialId)
                    {
                        return uiForm;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The open forms, group by group from the lowest depth, each group from bottom to top.
        /// </summary>
        public UIForm[] GetAllLoadedUIForms()
        {
            List<UIForm> uiForms = new List<UIForm>();
            foreach (UIGroup group in m_Groups)
            {
                for (int i = group.Forms.Count - 1; i >= 0; i--)
                {
                    uiForms.Add(group.Forms[i]);
                }
            }

            return uiForms.ToArray();
        }

        private UIGroup GetGroup(string uiGroupName)
        {
            return m_Groups.Find(g => g.Name == uiGroupName);
        }

        private void Update()
        {
            foreach (OpenRequest request in m_Requests.ToArray())
            {
                if (request.Frame < Time.frameCount && m_Requests.Remove(request))
                {
                    try
                    {
                        Open(request);
                    }
                    catch (Exception exception)
                    {
                        // As the framework does: the open fails (no success event) and the frame
                        // goes on.
                        Log.Error("Open UI form '{0}' failure: {1}", request.AssetName, exception);
                    }
                }
            }

            foreach (UIGroup group in m_Groups)
            {
                foreach (UIForm uiForm in group.Forms.ToArray())
                {
                    if (uiForm.m_Group == group)
                    {
                        uiForm.Logic.OnUpdate(Time.deltaTime, Time.unscaledDeltaTime);
                    }
                }
            }
        }

        private void Open(OpenRequest request)
        {
            UIForm uiForm = TakeFromPool(request.AssetName);
            bool isNewInstance = uiForm == null;
            if (isNewInstance)
            {
                GameObject template = ResourceComponent.LoadFromAssetDatabase(request.AssetName) as GameObject;
                if (template == null)
                {
                    Log.Error("Can not load UI form '{0}'.", request.AssetName);
                    return;
                }

                GameObject instance = Object.Instantiate(template, request.Group.Root, false);
                UIFormLogic logic = instance.GetComponent<UIFormLogic>();
                if (logic == null)
                {
                    Log.Error("UI form '{0}' can not get UI form logic.", request.AssetName);
                    Object.Destroy(instance);
                    return;
                }

                uiForm = instance.GetOrAddComponent<UIForm>();
                uiForm.UIFormAssetName = request.AssetName;
                uiForm.Logic = logic;
            }
            else
            {
                uiForm.transform.SetParent(request.Group.Root, false);
            }

            uiForm.SerialId = request.SerialId;
            uiForm.m_Group = request.Group;
            uiForm.m_Covered = true;
            uiForm.m_Paused = true;
            request.Group.Forms.Insert(0, uiForm);
            if (isNewInstance)
            {
                uiForm.Logic.OnInit(request.UserData);
            }

            uiForm.Logic.OnOpen(request.UserData);
            Refresh(request.Group);
            GameEntry.GetComponent<EventComponent>().Fire(this, new OpenUIFormSuccessEventArgs(uiForm, request.UserData));
        }

        private UIForm TakeFromPool(string assetName)
        {
            List<UIForm> pool;
            if (!m_InstancePool.TryGetValue(assetName, out pool))
            {
                return null;
            }

            pool.RemoveAll(f => f == null);
            if (pool.Count == 0)
            {
                return null;
            }

            UIForm uiForm = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            return uiForm;
        }

        /// <summary>
        /// From the top form down: the depth in the group (the top has the highest), resume of a
        /// paused form, reveal of the top form and cover of the others.
        /// </summary>
        private static void Refresh(UIGroup group)
        {
            int depth = group.Forms.Count;
            bool top = true;
            foreach (UIForm uiForm in group.Forms.ToArray())
            {
                UIFormLogic logic = uiForm.Logic;
                if (uiForm.m_Group != group)
                {
                    continue;
                }

                logic.OnDepthChanged(group.Depth, depth--);
                if (uiForm.m_Paused)
                {
                    uiForm.m_Paused = false;
                    logic.OnResume();
                }

                if (top)
                {
                    top = false;
                    if (uiForm.m_Covered)
                    {
                        uiForm.m_Covered = false;
                        logic.OnReveal();
                    }
                }
                else if (!uiForm.m_Covered)
                {
                    uiForm.m_Covered = true;
                    logic.OnCover();
                }
            }
        }
    }
}
