/*
 * Sizes a background sprite to fill the main camera view and runs a timed fade-and-scroll effect
 * on four side strips grouped under _BackgroundItemSlow. A state machine goes from Normal to Show
 * to Hide and back to Normal, advanced each frame by UpdateItemSlow. ShowItemSlowEffect starts it
 * only from Normal, and HideItemSlowEffect moves it on only from Show. Start caches the strip
 * materials and resets them before any update touches them.
 */
using System;
using UnityEngine;

public class CreateBackGroundEffect : MonoBehaviour
{
    public SpriteRenderer _BackgroundRenderer;
    private float _ScrollOffset;

    public Transform _BackgroundItemSlow;
    public MeshRenderer _BackgroundItemSlowLeft1;
    public MeshRenderer _BackgroundItemSlowLeft2;
    public MeshRenderer _BackgroundItemSlowRight1;
    public MeshRenderer _BackgroundItemSlowRight2;

    private Material _MaterialLeft1;
    private Material _MaterialLeft2;
    private Material _MaterialRight1;
    private Material _MaterialRight2;


    /// <summary>
    /// Normal means hidden and idle, Show fades the strips in while scrolling, and Hide fades them
    /// out while scrolling faster before returning to Normal.
    /// </summary>
    private ShowState state;
    private float ShowTime;
    private float HideTime;

    public float Speed;
    public float SpeedOffset;

    enum ShowState
    {
        Normal,
        Show,
        Hide
    }

    private void Start()
    {
        var height = Camera.main.orthographicSize * 2;
        var width = height * Screen.width / Screen.height;
        _BackgroundRenderer.size = new Vector2(width, height);
        _ScrollOffset = 0;

        // Each strip pair sits on one screen edge, with the second strip one unit further inward.
        var halfwidith = width / 2;
        _BackgroundItemSlowLeft1.transform.SetLocalPositionX(-halfwidith);
        _BackgroundItemSlowLeft2.transform.SetLocalPositionX(-halfwidith + 1);
        _BackgroundItemSlowRight1.transform.SetLocalPositionX(halfwidith);
        _BackgroundItemSlowRight2.transform.SetLocalPositionX(halfwidith - 1);

        // Renderer.material gives each renderer its own material instance, so the color and offset
        // changes below affect only these strips.
        _MaterialLeft1 = _BackgroundItemSlowLeft1.material;
        _MaterialLeft2 = _BackgroundItemSlowLeft2.material;
        _MaterialRight1 = _BackgroundItemSlowRight1.material;
        _MaterialRight2 = _BackgroundItemSlowRight2.material;

        ResetItemSlow();
    }

    private void Update()
    {
        UpdateItemSlow();
    }

    // 更新冲击波表现
    private void UpdateItemSlow()
    {
        // Unscaled time keeps the effect moving at the same pace when Time.timeScale is slowed or
        // set to zero.
        var deltaTime = Time.unscaledDeltaTime;
        if (state == ShowState.Normal)
        {
            return;
        }

        switch (state)
        {
            case ShowState.Show:
                ShowTime -= deltaTime;
                // Alpha rises from 0 toward 0.5 as ShowTime drops from 1 to 0; after that it keeps
                // its last value while scrolling continues at Speed.
                if (ShowTime >= 0)
                {
                    var ShowAlpha = new Color(1, 1, 1, 0.5f * (1 - ShowTime));
                    _MaterialLeft1.color = ShowAlpha;
                    _MaterialLeft2.color = ShowAlpha;
                    _MaterialRight2.color = ShowAlpha;
                    _MaterialRight1.color = ShowAlpha;
                }

                _ScrollOffset += deltaTime * Speed;
                break;
            case ShowState.Hide:
                HideTime -= deltaTime;
                if (HideTime <= 0)
                {
                    ResetItemSlow();
                    return;
                }

                // The scroll multiplier climbs from 10 to 20 as HideTime runs down, e.g. HideTime
                // 0.5 gives 15 × Speed, while alpha falls from 0.5 to 0.
                _ScrollOffset += deltaTime * Speed * (20 - HideTime * 10);
                var HideAlpha = new Color(1, 1, 1, 0.5f * HideTime);
                _MaterialLeft1.color = HideAlpha;
                _MaterialLeft2.color = HideAlpha;
                _MaterialRight2.color = HideAlpha;
                _MaterialRight1.color = HideAlpha;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // Wrapping at 100 keeps the offset bounded.
        if (_ScrollOffset >= 100)
        {
            _ScrollOffset = 0;
        }

        _MaterialLeft1.SetTextureOffset("_MainTex", new Vector2(0, _ScrollOffset));
        // Left2 and Right1 scroll at SpeedOffset times the offset of the other two strips.
        _MaterialLeft2.SetTextureOffset("_MainTex", new Vector2(0, _ScrollOffset * SpeedOffset));
        _MaterialRight2.SetTextureOffset("_MainTex", new Vector2(0, _ScrollOffset));
        _MaterialRight1.SetTextureOffset("_MainTex", new Vector2(0, _ScrollOffset * SpeedOffset));
    }

    // 重置冲击波表现
    private void ResetItemSlow()
    {
        state = ShowState.Normal;
        _BackgroundItemSlow.gameObject.SetActive(false);

        var HiddenColor = new Color(1f, 1f, 1f, 0);
        _MaterialLeft1.color = HiddenColor;
        _MaterialLeft2.color = HiddenColor;
        _MaterialRight2.color = HiddenColor;
        _MaterialRight1.color = HiddenColor;
    }

    // 开启冲击波表现
    public void ShowItemSlowEffect()
    {
        if (state != ShowState.Normal)
        {
            return;
        }

        ShowTime = 1;
        state = ShowState.Show;
        _BackgroundItemSlow.gameObject.SetActive(true);
    }

    // 关闭冲击波表现
    public void HideItemSlowEffect()
    {
        // Only a running Show can be hidden; calls in Normal or Hide do nothing.
        if (state != ShowState.Show)
        {
            return;
        }

        HideTime = 1;
        state = ShowState.Hide;
    }
}
