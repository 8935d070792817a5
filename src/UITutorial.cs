/*
 * Darkens the screen for a tutorial step, leaving a highlighted hole that is either a circle
 * around a point or a rectangle around a target RectTransform. Input passes through only inside
 * the hole. Each show call pauses the game through a UItoGameEvent, writes the hole into the Image
 * material and stores the same area in maskRect, which the raycast filter and OnRectClick test.
 * Hiding clears the material and maskRect and resumes the game; the click handlers hide,
 * deactivate the object and raise a CLICKFULLMASK tutorial event. Info must be set before a circle
 * show or any raycast test.
 */
using BralaVik;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 目前此类用两处，一处指对新手指引的圆形遮罩，一处是指新手指引的矩形遮罩
/// </summary>
public class UITutorial : MonoBehaviour, ICanvasRaycastFilter
{
    public TutorialInfo Info { get; set; }             //新手指引的基本信息
    /// <summary>
    /// Screen width over the canvas reference width, which converts reference-resolution sizes to
    /// pixels; a 1080-wide screen with a 720 reference gives 1.5.
    /// </summary>
    private float ratio;
    private Rect maskRect = Rect.zero;        
    public RectTransform rect = null;       //这个不为空表示的即是矩形模式

    public Vector2 offset = Vector2.zero;   // 有偏移量

    //得到此对象的材质
    private Material GetMaterial { get { return this.GetComponent<UnityEngine.UI.Image>().material; } }

    private void Awake()
    {
        // reset material
        GetMaterial.SetVector("_MaskCull", Vector4.zero);
        GetMaterial.SetFloat("_bNeedSet", 0);
        maskRect = Rect.zero;

        // Requires a GameObject named UIForm with a Canvas and CanvasScaler to exist at Awake.
        Canvas canvas = GameObject.Find("UIForm").GetComponent<Canvas>();
        CanvasScaler scale = canvas.GetComponent<CanvasScaler>();
        ratio = Screen.width / scale.referenceResolution.x;
    }

    /// <summary>
    /// 当UITutorial被激活时，这里work
    /// </summary>
    void OnEnable()
    {
        if (rect != null)
        {
            OnMaskRectShow(rect);
        }
    }

    /// <summary>
    /// 设置圆形遮罩的参数
    /// </summary>
    public void OnMaskRectShow(Vector2 position)
    {
        GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIPause));
        float width = Info.GetFloatParam("width") * ratio;
        float height = Info.GetFloatParam("height") * ratio;
        float left = position.x;
        float bottom = position.y;
        float scaleW = width;
        float scaleH = height;
        // The shader receives the centre and a radius of half the width, and maskRect is the
        // bounding box: width 200 at ratio 1.5 and centre (500,400) give radius 150 and a rect
        // from x 350 to 650.
        Vector4 areaData = new Vector4(left, bottom, width / 2f, 0);
        maskRect = new Rect(left - width / 2f, bottom - height / 2f, scaleW, scaleH);
        GetMaterial.SetFloat("_bNeedSet", 1);
        GetMaterial.SetFloat("_CircleMask", 1);
        GetMaterial.SetFloat("_RectMask", 0);
        GetMaterial.SetVector("_MaskCull", areaData);
    }



    /// <summary>
    /// 计算并设置矩形的参数
    /// </summary>
    /// <param name="rect"></param>
    public void OnMaskRectShow(RectTransform rect)
    {
        GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIPause));
        Vector3 vec = rect.gameObject.transform.position;
        // Pads 10 pixels on each side of the target. With x 500, width 100, pivot 0.5, ratio 1.5
        // and no offset: left 415, right 585, maskRect width 170. The offset shifts left and
        // bottom and is also added to the size.
        float left = vec.x - rect.sizeDelta.x * rect.pivot.x * ratio - 10 + offset.x;
        float bottom = vec.y - rect.sizeDelta.y * rect.pivot.y * ratio - 10 + offset.y;
        float right = left + rect.sizeDelta.x * ratio + 20 + offset.x;
        float top = bottom + rect.sizeDelta.y * ratio + 20 + offset.y;
        float scaleW = rect.sizeDelta.x * ratio + 20 + offset.x;
        float scaleH = rect.sizeDelta.y * ratio + 20 + offset.y;
        Vector4 areaData = new Vector4(left, bottom, right, top);
        maskRect = new Rect(left, bottom, scaleW, scaleH);
        GetMaterial.SetFloat("_bNeedSet", 1);
        GetMaterial.SetFloat("_CircleMask", 0);
        GetMaterial.SetFloat("_RectMask", 1);
        GetMaterial.SetVector("_MaskCull", areaData);
    }

    /// <summary>
    /// 清除遮罩区域并恢复UI
    /// </summary>
    public void OnMaskRectHide()
    {
        GameEntry.Event.Fire(this, new UItoGameEvent(BridgeState.UIResume));
        GetMaterial.SetVector("_MaskCull", Vector4.zero);
        GetMaterial.SetFloat("_bNeedSet", 0);
        maskRect = Rect.zero;
    }

    /// <summary>
    /// 由Image全控件送出的点击事件，表示点击除模板地区以外的区域
    /// </summary>
    public void OnClick()
    {
        OnMaskRectHide();
        gameObject.SetActive(false);
        GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.CLICKFULLMASK, null));
    }

    /// <summary>
    /// 接受点击事件，是由EventSystem来调用的
    /// </summary>
    /// <param name="eventData"></param>
    public void OnRectClick(BaseEventData eventData)
    {
        Vector2 clickPos = eventData.currentInputModule.input.mousePosition;
        // Only clicks inside the hole end the step.
        if (maskRect.Contains(clickPos))
        {
            OnMaskRectHide();
            gameObject.SetActive(false);
            GameEntry.Event.Fire(this, new TutorialEventArgs(TutorialOperation.CLICKFULLMASK, null));
        }
    }

    /// <summary>
    /// 计算效区域
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // With an intercept parameter, the overlay blocks every point, the hole included.
        if (Info.HasParam("intercept"))
            return true;
        // Returning false inside the hole lets the raycast reach the UI underneath.
        return !maskRect.Contains(sp);
    }
}
