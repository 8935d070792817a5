/*
 * Base logic for every UI form. At init it makes the form its own sorting canvas with a raycaster
 * and stretches it over its parent. It also caches its child transforms and adds UGuiController
 * for click sounds. On each depth change it moves all its canvases to group depth times 1000 plus
 * depth in group times 100. Helpers drive DOTween animations on all children and route the touch
 * mask through MaskUIController.
 */
using GameFramework;
using UnityEngine;
using GameFramework.Event;
using UnityEngine.UI;
using DG.Tweening;
using BralaVik;
using SlashUIFramework;

namespace Game.GameFramework.Extensions.UI
{
    public class UGuiFormLogic : UnityGameFramework.Runtime.UIFormLogic,IAnimationHandler
    {
        /// <summary>
        /// Spacing of forms inside one group; UGuiGroupHelper spaces groups by 1000.
        /// </summary>
        public const int DepthFactor = 100;
        private Canvas m_CachedCanvas = null;
        private CanvasGroup m_CanvasGroup = null;
        private Transform[] m_Transforms = null;
        private static Font s_MainFont = null;

        /// <summary>
        /// The canvas sortingOrder found at init, kept as a fixed offset on top of the computed
        /// depth.
        /// </summary>
        public int OriginalDepth
        {
            get;
            private set;
        }

        /// <summary>
        /// Needs OnInit to have cached the canvas first.
        /// </summary>
        public int Depth
        {
            get
            {
                return m_CachedCanvas.sortingOrder;
            }
        }

        public void Close()
        {
            GameEntry.UI.CloseUIForm(GetComponent<UnityGameFramework.Runtime.UIForm>().SerialId);
        }

        /// <summary>
        /// A null font is logged and ignored; otherwise the font is stored and set on a temporary
        /// Text that is destroyed at once.
        /// </summary>
        public static void SetMainFont(Font mainFont)
        {
            if (mainFont == null)
            {
                Log.Error("Main font is invalid.");
                return;
            }

            s_MainFont = mainFont;

            GameObject go = new GameObject();
            Text text = go.AddComponent<Text>();
            text.font = mainFont;
            Object.Destroy(go);
        }

        protected internal override void OnInit(object userData)
        {
            base.OnInit(userData);

            // overrideSorting lets this canvas sort apart from its group canvas, which
            // OnDepthChanged relies on.
            m_CachedCanvas = gameObject.GetOrAddComponent<Canvas>();
            m_CachedCanvas.overrideSorting = true;
            OriginalDepth = m_CachedCanvas.sortingOrder;

            gameObject.GetOrAddComponent<GraphicRaycaster>();

            RectTransform transform = GetComponent<RectTransform>();
            transform.anchoredPosition = Vector2.zero;
            transform.anchorMin = Vector2.zero;
            transform.anchorMax = Vector2.one;
            transform.anchoredPosition = Vector2.zero;
            transform.sizeDelta = Vector2.zero;

            m_Transforms = transform.GetComponentsInChildren<Transform>(true);
            gameObject.GetOrAddComponent<UGuiController>();
        }
        
        protected internal void UnloadPreviewUIForm()
        {
            GameEntry.Base.ResetNormalGameSpeed();
        }


        protected internal override void OnOpen(object userData)
        {
            base.OnOpen(userData);
        }

        protected internal override void OnClose(object userData)
        {
            base.OnClose(userData);
        }

        protected internal override void OnPause()
        {
            base.OnPause();
        }

        protected internal override void OnResume()
        {
            base.OnResume();
        }

        protected internal override void OnCover()
        {
            base.OnCover();
        }

        protected internal override void OnReveal()
        {
            base.OnReveal();
        }

        protected internal override void OnRefocus(object userData)
        {
            base.OnRefocus(userData);
        }

        protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
        }

        protected internal override void OnDepthChanged(int uiGroupDepth, int depthInUIGroup)
        {
            // oldDepth must be read before the base call. The delta puts the form's own canvas at
            // 1000 times group plus 100 times slot plus OriginalDepth. Nested canvases shift by
            // the same amount and keep their relative order. Example: OriginalDepth 0, group 2,
            // slot 3, current 0 gives delta 2300, and a child canvas at 5 ends at 2305. Moving
            // later to slot 4 gives 2400 minus 2300, so delta 100.
            int oldDepth = Depth;
            base.OnDepthChanged(uiGroupDepth, depthInUIGroup);
            int deltaDepth = UGuiGroupHelper.DepthFactor * uiGroupDepth + DepthFactor * depthInUIGroup - oldDepth + OriginalDepth;
            Canvas[] canvases = GetComponentsInChildren<Canvas>(true);
            for (int i = 0; i < canvases.Length; i++)
            {
                canvases[i].sortingOrder += deltaDepth;
            }
        }

        protected internal virtual void OnClosePreviewUI(object data)
        {

        }

        /// <summary>
        /// Returns T from the first cached child with this exact name, or default when none
        /// matches; children added after init are not searched.
        /// </summary>
        public T GetChildComponent<T>(string name)
        {
            for (int i = 0; i < m_Transforms.Length; i++)
            {
                if (name == m_Transforms[i].name)
                {
                    return m_Transforms[i].GetComponent<T>();
                }
            }
            return default(T);
        }

        /// <summary>
        /// Each animation helper walks every DOTweenAnimation under the form, inactive ones
        /// included, so tweens on hidden children are driven too.
        /// </summary>
        protected void DoPlay(string id)
        {
            DOTweenAnimation[] anim = GetComponentsInChildren<DOTweenAnimation>(true);
            for (int i = 0; i < anim.Length; ++i)
            {
                anim[i].DOPlayById(id);
            }
        }

        protected void DoRestartById(string id)
        {
            DOTweenAnimation[] anim = GetComponentsInChildren<DOTweenAnimation>(true);
            for (int i = 0; i < anim.Length; ++i)
            {
                anim[i].DORestartById(id);
            }
        }

        protected void RewindAnimation()
        {
            DOTweenAnimation[] anim = GetComponentsInChildren<DOTweenAnimation>(true);
            for (int i = 0; i < anim.Length; ++i)
            {
                anim[i].DORewind();
            }
        }

        protected void PauseAnimationById(string id)
        {
            DOTweenAnimation[] anim = GetComponentsInChildren<DOTweenAnimation>(true);
            for (int i = 0; i < anim.Length; ++i)
            {
                anim[i].DOPauseAllById(id);
            }
        }

        /// <summary>
        /// While the mask holds, WindowManager ignores Push and ShowMessageBox.
        /// </summary>
        public void EnterMaskHandler()
        {
            MaskUIController.Instance.ShowMask();
        }

        public void QuitMaskHandler()
        {
            MaskUIController.Instance.CloseMask();
        }
    }

}
