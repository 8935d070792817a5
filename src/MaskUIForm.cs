/*
 * Empty form logic for the full-screen mask that MaskUIController opens.
 */
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework;
using GameFramework.Event;
using Game.GameFramework.Extensions.UI;

public class MaskUIForm : UGuiFormLogic
{
	public MaskUIForm ()
	{

	}
}
