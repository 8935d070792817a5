/*
 * Base class for tutorial visuals tied to one entity. Linking caches the main camera and the
 * entity and subscribes to tutorial events. When an event's operation matches the step's "event"
 * parameter, the entity is marked destroyed. The destroy and teardown paths both unsubscribe
 * before the base cleanup runs, so the handler stops firing once the view goes away.
 */
using System;
using Entitas;
using UnityEngine;

public abstract class ABSTutorialView : AbstractView
{
    protected GameEntity _entity;
    private Camera _Camera;
    public override void Link(IEntity entity, IContext context)
    {
        base.Link(entity, context);
        _Camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // Subclasses read their tutorial step info from this cast entity after calling base.Link.
        _entity = (GameEntity)entity;
        BralaVik.GameEntry.Event.Subscribe(TutorialEventArgs.EventId, OnTutorialEvent);
    }

    public override void OnDestroyed(GameEntity entity, DestroyType type)
    {
        BralaVik.GameEntry.Event.Unsubscribe(TutorialEventArgs.EventId, OnTutorialEvent);
        base.OnDestroyed(entity, type);
    }

    public override void OnTeardown(GameEntity entity)
    {
        BralaVik.GameEntry.Event.Unsubscribe(TutorialEventArgs.EventId, OnTutorialEvent);
        base.OnTeardown(entity);
    }

    private float GetCameraLeftX()
    {
        return _Camera.ScreenToWorldPoint(new Vector3(0, _Camera.pixelHeight, _Camera.nearClipPlane)).x -
               transform.position.x;
    }

    private float GetCameraRightX()
    {
        Debug.Log(_Camera.ScreenToWorldPoint(new Vector3(1, _Camera.pixelHeight, _Camera.nearClipPlane)).x + " - " +
                  transform.position.x);
        return Math.Abs(_Camera.ScreenToWorldPoint(new Vector3(0, _Camera.pixelHeight, _Camera.nearClipPlane)).x) +
                Math.Abs(transform.position.x);
    }

    protected void OnTutorialEvent(object sender, GameFramework.Event.GameEventArgs e)
    {
        var evt = (TutorialEventArgs) e;
        var tutorialInfo = _entity.tutorialStep.Info;
        // A step with no "event" parameter is never closed by this handler, and the match is exact
        // string equality.
        if (tutorialInfo.HasParam("event") && tutorialInfo.GetStringParam("event") == evt.Operation)
        {
            _entity.AddDestroyed(DestroyType.NormalDestroy);
        }
    }
}
