/*
 * Settings panel with music, sound, notification and vibration toggles plus a language drop-down.
 * Each toggle flips its stored setting and applies any side effect, such as SDK notifications or
 * muting a sound group. It then calls RefreshSetting, which redraws all four sets of on and off
 * objects from the stored values. Opening plays "in" and rebuilds the language list. Closing plays
 * "out" and waits before closing the message box.
 */
using System.Collections;
using System.Collections.Generic;
using BralaVik;
using static BralaVik.Logic;
using SlashUIFramework;
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Game.GameFramework.Extensions.UI;
using I2.Loc;

public class SettingUIForm : UGuiFormLogic
{

	[SerializeField]
	private GameObject musicOnImageObj;

	[SerializeField]
	private GameObject musicOffImageObj;

	[SerializeField]
	private GameObject musicOnTextObj;

	[SerializeField]
	private GameObject musicOffTextObj;
		
	[SerializeField]
	private GameObject soundOnImageObj;

	[SerializeField]
	private GameObject soundOffImageObj;
		
	[SerializeField]
	private GameObject soundOnTextObj;

	[SerializeField]
	private GameObject soundOffTextObj;
		
	[SerializeField]
	private GameObject notificationOnImageObj;

	[SerializeField]
	private GameObject notificationOffImageObj;

	[SerializeField]
	private GameObject notificationOnTextObj;

	[SerializeField]
	private GameObject notificationOffTextObj;
		
	[SerializeField]
	private GameObject vibrateOnImageObj;

	[SerializeField]
	private GameObject vibrateOffImageObj;

	[SerializeField]
	private GameObject vibrateOnTextObj;

	[SerializeField]
	private GameObject vibrateOffTextObj;

	[SerializeField] private TextMeshProUGUI currentLanguage;

	[SerializeField] private TMP_Dropdown languageDropdown;

	/// <summary>
	/// Names from LocalizationManager.GetAllLanguages. Drop-down option i corresponds to
	/// languages[i] because the options are built from this list.
	/// </summary>
	private List<string> languages;

	private DOTweenAnimation[] mUIAnimations;

	protected internal override void OnInit(object data)
	{
		base.OnInit(data);
	}

	protected internal override void OnOpen(object userData)
	{
		base.OnOpen(userData);
		DoRestartById("in");
		InitLanguage();
		RefreshSetting();
	}

	public void OnHelpButtonClick()
	{
		Application.OpenURL("mailto:support@helpdesk.example");
	}

	/// <summary>
	/// 点击通知切换按键
	/// </summary>
	public void OnNotificationClick()
	{
		// The stored setting and the SDK notification state are switched together.
		bool isOn = Setting.IsNotificationOn();
		if (isOn)
		{
			Setting.CloseNotification();
			GameEntry.Sdk.DisEnableNotification();
		}
		else
		{
			Setting.OpenNotification();
			GameEntry.Sdk.EnableNotification();
		}
		RefreshSetting();
	}

	/// <summary>
	/// 点击震动切换按键
	/// </summary>
	public void OnVibrateClick()
	{
		bool isOn = Setting.IsVibrateOn();
		if (isOn)
		{
			Setting.CloseVibrate();
			
		}
		else
		{
			Setting.OpenVibrate();
		}
		RefreshSetting();
	}

	/// <summary>
	/// 点击音效切换按键
	/// </summary>
	public void OnSoundButtonClick()
	{
		bool isOn = Setting.IsSoundOn();
		if (isOn)
		{
			Setting.CloseSound();
		}
		else
		{
			Setting.OpenSound();
		}
		GameEntry.Sound.Mute("UISound",!isOn);
		RefreshSetting();
	}

	/// <summary>
	/// 点击音乐切换按键
	/// </summary>
	public void OnMusicButtonClick()
	{
		bool isOn = Setting.IsMusicOn();
		if (isOn)
		{
			Setting.CloseMusic();
			
		}
		else
		{
			Setting.OpenMusic();
		}
		GameEntry.Sound.Mute("Music",!isOn);
		RefreshSetting();
	}

	protected internal override void OnClose(object userData)
	{
		base.OnClose(userData);
		RewindAnimation();
	}

	public void OnCloseButtonClick()
	{
		DoRestartById("out");
		StartCoroutine(WaitAnimation());
	}

	private IEnumerator WaitAnimation()
	{
		// The 0.6-second wait lets the "out" animation play before the box closes.
		yield return new WaitForSeconds(0.6f);
		BaseWindowMananger.Instance.CloseMessageBox(this);
	}

	/// <summary>
	/// 刷新所有的设置显示
	/// </summary>
	private void RefreshSetting()
	{
		bool isMusicOn = Setting.IsMusicOn();
		bool isSoundOn = Setting.IsSoundOn();
		bool isNotificationOn = Setting.IsNotificationOn();
		bool isVibrateOn = Setting.IsVibrateOn();
		
		// For music and sound, the objects named On are active when the setting is off.
		// Notification and vibration show their On objects when the setting is on.
		musicOnImageObj.SetActive(!isMusicOn);
		musicOffImageObj.SetActive(isMusicOn);
		musicOnTextObj.SetActive(!isMusicOn);
		musicOffTextObj.SetActive(isMusicOn);
		
		soundOnImageObj.SetActive(!isSoundOn);
		soundOffImageObj.SetActive(isSoundOn);
		soundOnTextObj.SetActive(!isSoundOn);
		soundOffTextObj.SetActive(isSoundOn);
		
		notificationOnImageObj.SetActive(isNotificationOn);
		notificationOffImageObj.SetActive(!isNotificationOn);
		notificationOnTextObj.SetActive(isNotificationOn);
		notificationOffTextObj.SetActive(!isNotificationOn);
		
		vibrateOnImageObj.SetActive(isVibrateOn);
		vibrateOffImageObj.SetActive(!isVibrateOn);
		vibrateOnTextObj.SetActive(isVibrateOn);
		vibrateOffTextObj.SetActive(!isVibrateOn);
	}

	private void InitLanguage()
	{
		if (languageDropdown == null)
		{
			return;
		}
		string currentLan = LocalizationManager.CurrentLanguage;
		// 这个方法很关键，get出来的下拉项的语言列表是根据 LanguageSourceData 来的，如果
		// 没有update一次sources，拿出来的可能为空
		if (LocalizationManager.Sources.Count == 0)
		{
			LocalizationManager.UpdateSources();
		}

		languages = LocalizationManager.GetAllLanguages();
		
		// Options are cleared and refilled from the current language list on every open.
		languageDropdown.ClearOptions();
		languageDropdown.AddOptions(languages);

		ResetDropDownLanguage();

		// IndexOf gives -1 when the current language is not in the list.
		languageDropdown.value = languages.IndexOf(currentLan);
		// Removing before adding keeps a single listener across repeated opens.
		languageDropdown.onValueChanged.RemoveListener(OnValueChanged);
		languageDropdown.onValueChanged.AddListener(OnValueChanged);
	}
	
	private void OnValueChanged(int index)
	{
		// A negative index falls back to the first language and moves the drop-down there too.
		if (index < 0)
		{
			index = 0;
			languageDropdown.value = index;
		}
		LocalizationManager.CurrentLanguage = languages[index];
		// The chosen language is saved, then the labels are retranslated into it.
		Setting.SaveLanguage(LocalizationManager.CurrentLanguage);
		ResetDropDownLanguage();
	}

	private void ResetDropDownLanguage()
	{
		// The current-language label uses the language name as its localization term. Each option
		// then gets its language name translated into the current language, so the whole list is
		// relabelled after every switch.
		currentLanguage.GetComponent<Localize>().SetTerm(LocalizationManager.CurrentLanguage);
		for (int i = 0; i < languages.Count; i++)
		{
			languageDropdown.options[i].text = LocalizationManager.GetTranslation(languages[i]);
		}
	}
}
