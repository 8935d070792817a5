/// <summary>
/// 需要添加到每个自定义UI界面中
/// </summary>
using UnityEngine;
using UnityEngine.UI;
using BralaVik;

public class UGuiController : MonoBehaviour
{
    /// <summary>
    /// Hooks the shared click sound onto every Button and Dropdown under this object, inactive ones
    /// included; controls added after Start get no sound.
    /// </summary>
    void Start()
    {
        Button[] btnList = GetComponentsInChildren<Button>(true);
        foreach(Button btn in btnList)
        {
            btn.onClick.AddListener(OnButtonClickSound);
        }

        Dropdown[] ddownList = GetComponentsInChildren<Dropdown>(true);
        foreach(Dropdown ddown in ddownList)
        {
            ddown.onValueChanged.AddListener(OnDropdownValueChanged);
        }
    }

    void OnDropdownValueChanged(int arg0)
    {
        GameSoundManager.Instance.PlayUISound("Effect_UI_Button", false);
    }

    private void OnButtonClickSound()
    {
        GameSoundManager.Instance.PlayUISound("Effect_UI_Button", false);
    }

    /// <summary>
    /// Removes the same listeners by rescanning children, so only controls still present at destroy
    /// time are unhooked.
    /// </summary>
    void OnDestroy()
    {
        Button[] btnList = GetComponentsInChildren<Button>(true);
        foreach(Button btn in btnList)
        {
            btn.onClick.RemoveListener(OnButtonClickSound);
        }

        Dropdown[] ddownList = GetComponentsInChildren<Dropdown>(true);
        foreach(Dropdown ddown in ddownList)
        {
            ddown.onValueChanged.RemoveListener(OnDropdownValueChanged);
        }
    }
}
