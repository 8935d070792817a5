/*
 * Window navigation shared by the login, base, battle and tip managers. Each WindowManager keeps a
 * stack of screen contexts where only the top screen's form is open. Push opens the next form and,
 * once the framework reports it open, closes the old top. Pop reopens the screen below and then
 * closes the one left. Pop-up boxes and tips open in their own groups beside the stack. Every
 * manager and LoadWindowManager hears the same open-success event and picks out its own forms by
 * the manager stored in the user data.
 */
using GameFramework.Event;
using BralaVik;
using SlashUIFramework;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameEntry = BralaVik.GameEntry;

namespace SlashUIFramework
{

    /// <summary>
    /// User data for stacked screens; the flag is true for Push and false for the reopen done by
    /// Pop.
    /// </summary>
    public class UIWindowData : WindowData
    {
        public UIWindowData(WindowManager windowMananger, bool push, object userData) : base(windowMananger, push, userData)
        {
        }
    }

    /// <summary>
    /// User data for pop-up boxes, whose serial ids the manager tracks for Clear.
    /// </summary>
    public class BoxWindowData : WindowData
    {
        public BoxWindowData(WindowManager windowMananger, object userData) : base(windowMananger, false, userData)
        {
        }
    }

    /// <summary>
    /// User data for tips, which the manager does not track.
    /// </summary>
    public class TipWindowData : WindowData
    {
        public TipWindowData(WindowManager windowManager, object userData) : base(windowManager, false, userData)
        {
        }
    }

    /// <summary>
    /// 窗口管理类，
    /// 用于管理窗口，
    /// 提供了压栈出栈方式， 
    /// 以及弹窗的展示和销毁
    /// </summary>
    public abstract class WindowManager
    {
        /// <summary>
        /// Open screens, newest on top; lower entries keep ids of forms closed when they were
        /// covered. The two stacks below hold contexts still loading and the screen Pop is leaving
        /// until the one under it has reopened.
        /// </summary>
        protected System.Collections.Generic.Stack<UIContext> _contextStack;
        /// <summary>
        /// 待添加的界面context
        /// </summary>
        protected System.Collections.Generic.Stack<UIContext> _waitToAddStack;
        /// <summary>
        /// 待关闭的界面context
        /// </summary>
        protected System.Collections.Generic.Stack<UIContext> _waitToCloseStack;
        /// <summary>
        /// Serial ids of open pop-up boxes; CloseMessageBox removes one and Clear empties the list.
        /// </summary>
        protected System.Collections.Generic.List<int> _boxSerialIds;
        protected string _formGroupName = "ui";
        protected string _messageGroupName = "pop";

        protected WindowManager()
        {
            _contextStack = new System.Collections.Generic.Stack<UIContext>(10);
            _waitToAddStack = new System.Collections.Generic.Stack<UIContext>(10);
            _waitToCloseStack = new System.Collections.Generic.Stack<UIContext>(10);
            _boxSerialIds = new System.Collections.Generic.List<int>();

            GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenSuccess);
        }

        /// <summary>
        /// True while the mask blocks touches; Push and ShowMessageBox drop calls made then rather
        /// than queue them.
        /// </summary>
        protected bool isHold
        {
            get
            {
                return MaskUIController.Instance.IsHold;
            }
        }

        /// <summary>
        /// 压栈，用于非弹窗的访问
        /// </summary>
        public virtual void Push(UIContext nextContext, object userData)
        {
            // Example with stack [A]: B goes to the pending stack and the mask shows. When B
            // reports open, A's form is closed and B, now holding its serial id, is pushed, giving
            // [A, B].
            if(isHold)
            {
                return;
            }

            _waitToAddStack.Push(nextContext);
            MaskUIController.Instance.ShowMask();
            nextContext.SerialID = GameEntry.UI.OpenUIForm(Utility.Asset.GetUIFormAsset(nextContext.Name), _formGroupName, new UIWindowData(this, true, userData));
        }

        /// <summary>
        /// 打开界面成功
        /// </summary>
        protected virtual void OnOpenSuccess(object sender, GameEventArgs e)
        {
            // Ignores events for other managers. Exact type checks route the event: boxes are
            // recorded, stacked screens are finished off, and tip data matches neither branch.
            OpenUIFormSuccessEventArgs args = e as OpenUIFormSuccessEventArgs;
            if (args == null)
            {
                return;
            }

            WindowData data = args.UserData as WindowData;
            if (data == null || data.Manager != this)
            {
                return;
            }

            if (data.GetType() == typeof(BoxWindowData))
            {
                _boxSerialIds.Add(args.UIForm.SerialId);
            }
            else if (data.GetType() == typeof(UIWindowData))
            {
                if (data.Push)
                {
                    // The covered screen is closed only now that its replacement is open, so the
                    // old screen stays up while the new one loads.
                    if (_contextStack.Count != 0)
                    {
                        UIContext context = _contextStack.Peek();
                        GameEntry.UI.CloseUIForm(context.SerialID);
                    }

                    if (_waitToAddStack.Count != 0)
                    {
                        var context = _waitToAddStack.Pop();
                        context.SerialID = args.UIForm.SerialId;
                        _contextStack.Push(context);
                    }
                }
                else
                {
                    // Reopen from Pop: close the screen being left, then store the new serial id
                    // on the top context, because a reopened form gets a new id.
                    if (_waitToCloseStack.Count != 0)
                    {
                        UIContext context = _waitToCloseStack.Pop();
                        GameEntry.UI.CloseUIForm(context.SerialID);
                    }
                    UIContext currentContext = _contextStack.Peek(); 
                    currentContext.SerialID = args.UIForm.SerialId;
                }
            }
        }

        /// <summary>
        /// 出栈
        /// </summary>
        public void Pop()
        {
            // Example with [A, B]: B moves to the leaving stack, leaving [A], and A's form opens
            // again with push false. OnOpenSuccess then closes B and stores A's new serial id. A
            // stack of one screen or none returns at once, leaving its screen open.
            if (_contextStack.Count < 2)
            {
                return;
            }

            _waitToCloseStack.Push(_contextStack.Pop());
            var context = _contextStack.Peek();
            GameEntry.UI.OpenUIForm(Utility.Asset.GetUIFormAsset(context.Name), _formGroupName, new UIWindowData(this, false, null));
        }

        /// <summary>
        /// 弹消息框
        /// </summary>
        public void ShowMessageBox(UIContext context, object userData)
        {
            // Boxes open in the "pop" group and leave the stack untouched; the mask shown here is
            // released through MaskUIController.CloseMask.
            if(isHold)
            {
                return;
            }

            MaskUIController.Instance.ShowMask();

            GameEntry.UI.OpenUIForm(Utility.Asset.GetUIFormAsset(context.Name), _messageGroupName, new BoxWindowData(this, userData));
        }

        /// <summary>
        /// Closes the form and forgets its serial id; removing an id that is not listed does
        /// nothing.
        /// </summary>
        public void CloseMessageBox( Game.GameFramework.Extensions.UI.UGuiFormLogic logic )
        {
            GameEntry.UI.CloseUIForm(logic.UIForm.SerialId);
            _boxSerialIds.Remove(logic.UIForm.SerialId);
        }

        /// <summary>
        /// Tips open in the "msg" group with no mask and no tracking, so Clear does not close them.
        /// </summary>
        public void ShowTip(UIContext context, object data)
        {
            GameEntry.UI.OpenUIForm(Utility.Asset.GetUIFormAsset(context.Name), "msg", new TipWindowData(this, data));
        }

        public void CloseTip( Game.GameFramework.Extensions.UI.UGuiFormLogic logic )
        {
            GameEntry.UI.CloseUIForm(logic.UIForm.SerialId);
        }

        /// <summary>
        /// Closes every form this manager still holds, whether pending, stacked, leaving or a box,
        /// and empties all lists. HasUIForm skips ids whose forms are already closed, such as
        /// covered screens; a pending screen still loading is dropped before it opens.
        /// </summary>
        public void Clear()
        {
            while (_waitToAddStack.Count > 0)
            {
                UIContext context = _waitToAddStack.Pop();
                if (GameEntry.UI.HasUIForm(context.SerialID) || GameEntry.UI.IsLoadingUIForm(context.SerialID))
                {
                    GameEntry.UI.CloseUIForm(context.SerialID);
                }
            }
            _waitToAddStack.Clear();

            while (_contextStack.Count > 0)
            {
                UIContext context = _contextStack.Pop();
                if (GameEntry.UI.HasUIForm(context.SerialID))
                {
                    GameEntry.UI.CloseUIForm(context.SerialID);
                }
            }
            _contextStack.Clear();

            while (_waitToCloseStack.Count > 0)
            {
                UIContext context = _waitToCloseStack.Pop();
                if (GameEntry.UI.HasUIForm(context.SerialID))
                {
                    GameEntry.UI.CloseUIForm(context.SerialID);
                }
            }
            _waitToCloseStack.Clear();

            for (int i = 0, length = _boxSerialIds.Count; i < length; i++)
            {
                if (GameEntry.UI.HasUIForm(_boxSerialIds[i]))
                {
                    GameEntry.UI.CloseUIForm(_boxSerialIds[i]);
                }
            }
            _boxSerialIds.Clear();
        }
    }

    /// <summary>
    /// Each subclass is its own lazily created manager with separate stacks and its own event
    /// subscription.
    /// </summary>
    public class LoginWindowManager : WindowManager
    {
        public static LoginWindowManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LoginWindowManager();
                }
                return instance;
            }
        }

        private static LoginWindowManager instance;

        public LoginWindowManager()
        {

        }
    }

    public class BaseWindowMananger : WindowManager
    {
        public static BaseWindowMananger Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BaseWindowMananger();
                }
                return instance;
            }
        }

        private static BaseWindowMananger instance;

        public BaseWindowMananger()
        {

        }
    }

    public class BattleWindowManager : WindowManager
    {
        public static BattleWindowManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BattleWindowManager();
                }
                return instance;
            }
        }

        private static BattleWindowManager instance;

        public BattleWindowManager()
        {

        }
    }

    public class TipWindowManager : WindowManager
    {
        public static TipWindowManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TipWindowManager();
                }
                return instance;
            }
        }

        private static TipWindowManager instance;

        public TipWindowManager()
        {

        }
    }

    /// <summary>
    /// User data for loading forms, pointing back to the loading manager.
    /// </summary>
    public class LoadWindowData
    {
        public LoadWindowManager Manager;

        public object UserData;

        public LoadWindowData(LoadWindowManager loadWindowMananger, object userData)
        {
            Manager = loadWindowMananger;
            UserData = userData;
        }
    }

    /// <summary>
    /// Tracks one loading form at a time. ShowLoading stores the context and opens it in the
    /// "loading" group. The success handler stores its serial id, and CloseLoading closes it if it
    /// is still open.
    /// </summary>
    public class LoadWindowManager
    {
        private static LoadWindowManager instance;

        public static LoadWindowManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LoadWindowManager();
                }
                return instance;
            }
        }

        private UIContext context;

        private LoadWindowManager()
        {
            GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenSuccess);
        }

        public void ShowLoading(UIContext context, object userData)
        {
            // Replaces any earlier context, so CloseLoading only reaches the most recent one.
            this.context = context;
            GameEntry.UI.OpenUIForm(Utility.Asset.GetUIFormAsset(context.Name), "loading", new LoadWindowData(this, userData));
        }

        public void CloseLoading()
        {
            if (context != null && GameEntry.UI.HasUIForm(context.SerialID))
            {
                GameEntry.UI.CloseUIForm(context.SerialID);
            }
        }

        private void OnOpenSuccess(object sender, GameEventArgs e)
        {
            OpenUIFormSuccessEventArgs ne = (OpenUIFormSuccessEventArgs)e;
            if (ne != null)
            {
                LoadWindowData data = ne.UserData as LoadWindowData;
                if (data == null || data.Manager != this)
                {
                    return;
                }

                context.SerialID = ne.UIForm.SerialId;
            }
        }
    }

    /// <summary>
    /// A screen's asset name and format plus the serial id of its current form, which changes each
    /// time the form is reopened.
    /// </summary>
    public class UIContext
    {
        public UIContext(string name, UIFormat format)
        {
            Name = name;
            Format = format;
        }

        public string Name { get; private set; }

        public UIFormat Format { get; private set; }

        public int SerialID { get; set; }

        public enum UIFormat
        {
            UI_Form,
            Battle_Form,
            UI_Message,
            Battle_Message,
            Loading_Form
        }
    }

    /// <summary>
    /// Base user data for window forms: the owning manager, whether the open is a push, and the
    /// caller's data.
    /// </summary>
    public class WindowData
    {
        protected WindowData(WindowManager windowManager, bool push, object userData)
        {
            Manager = windowManager;
            Push = push;
            UserData = userData;
        }

        public WindowManager Manager
        {
            get;
            private set;
        }

        public bool Push
        {
            get;
            private set;
        }

        public object UserData
        {
            get;
            set;
        }
    }
}
