/*
 * Messages the game sends to views through IGameService.NotifyViewMessage.
 */
using UnityEngine;

public enum GameToViewInfo 
{
    PowerOn,
    PowerOff,
}
