/*
 * Declares the contracts between battle code and the surrounding game. IGameService carries save
 * data, tutorial, UI, vibration and pause calls outward, and IInputService exposes touch positions
 * and the touch phase. A set of listener interfaces delivers cut, shield, slice, state, vibration,
 * dart, tips and rotation events, each taking the entity that changed plus its new values. IView
 * links a view to an entity and its context.
 */
using System.Collections.Generic;
using UnityEngine;
using Entitas;

public interface IGameService
{
    /// <summary>
    /// Save and Load both take a type argument and a string key, and KeyExists takes the same kind
    /// of key to test for stored data.
    /// </summary>
    void Save<T>(string key, object _object);

    T Load<T>(string key);

    bool KeyExists(string key);

    void SliceObstacle();

    bool CanReLive();

    void NotifyUpdateUI();

    void NotifyViewMessage(GameToViewInfo info);

    int CheckCreateBonus(float removePolyArea);

    string GetLanguage(string key);

    void DoItemEnableStatus(int itemID, bool enable);

    void LogTutorialEvent(int index);

    /// <summary>
    /// Tutorial mask and text calls come in show/hide pairs that take the same TutorialInfo.
    /// </summary>
    void ShowTutorialMask(TutorialInfo info);
    void HideTutorialMask(TutorialInfo info);
    void ShowTutorialText(TutorialInfo info);
    void HideTutorialText(TutorialInfo info);
    void TutorialDone();
    void ShowTutorialBuyItem(TutorialInfo info);
    void SendTutorialEvent(string operation, Dictionary<string,string> param = null);

    void PauseGame();
    void ResumeGame();

    void TriggerVibrate(Impact impact);
}

public interface IInputService
{
    Vector2 CurPos
    {
        get;
    }

    Vector2 LastPos
    {
        get;
    }

    TouchState CurTouchState
    {
        get;
    }
}

public interface ICutInfoListener
{
    void OnCutInfo(GameEntity entity, iSlash.ShapePoint[] shapePoints1, iSlash.ShapePoint[] shapePoints2, Vector2 point1, Vector2 point2, bool usingFirstShape, bool firstShapeIsToTheRightOfCut, float cutInterval);
}

public interface IItemShieldListener
{
    void OnItemShield(GameInfoEntity entity, bool Add, int Count);
}

public interface ISliceInfoListener
{
    void OnSliceInfo(GameInfoEntity entity, float CurrentArea, float TotalArea);
}

public interface IStateInfoListener
{
    void OnStateInfo(GameInfoEntity entity, BattleState State);
}

public interface IVibrateListener
{
    void OnVibrate(GameInfoEntity entity, float Time, Impact Impact);
}

public interface IDartColorListener
{
    void OnDartColor(GameEntity entity, Color Color, float IntervalTime);
}

public interface IDartEffectListener
{
    void OnDartEffect(GameEntity entity, string EffectNodeName);
}

public interface IGameTipsListener
{
    void OnGameTips(GameInfoEntity entity, TipsInfo TipInfo);
}

public interface IRotateListener
{
    void OnRotate(GameEntity entity, float Value);
}

public interface IView
{
    void Link(IEntity entity, IContext context);
}
