/*
 * Animates a tutorial hand. It reads a speed and from/to points from the step info. Each frame
 * while the battle is running, it moves the hand toward the to point and jumps back to the from
 * point on arrival. The dotted line is stretched to the hand's distance from the from point.
 */
using Entitas;
using BralaVik;
using UnityEngine;

public class TutorialHandView : ABSTutorialView
{
    private ITimeService _TimeService;
    public SpriteRenderer _SpriteHand;
    public SpriteRenderer _SpriteDotLine;
    private float speed;
    private Vector2 from;
    private Vector2 to;

    public override void Link(IEntity entity, IContext context)
    {
        base.Link(entity, context);
        _TimeService = Services.Singleton.TimeService;
        var tutorialInfo = _entity.tutorialStep.Info;
        speed = tutorialInfo.GetFloatParam("speed");
        from = new Vector3(tutorialInfo.GetFloatParam("fromX"),
                           tutorialInfo.GetFloatParam("fromY"));
        to = new Vector3(tutorialInfo.GetFloatParam("toX"),
                         tutorialInfo.GetFloatParam("toY"));
        transform.SetPositionX(from.x);
        transform.SetPositionY(from.y);
        // The line's rotation uses the direction between points pulled half a unit inward from
        // each end, plus 180 degrees.
        var normalize = (from - to).normalized * 0.5f;
        var p1 = from + normalize;
        var p2 = to - normalize;
        _SpriteDotLine.transform.localRotation = Quaternion.Euler(0,0, iSlash.SlashMath.Angle2D(1, 0, p1.x - p2.x, p1.y - p2.y) + 180);
    }
    
    void Update () {
        if (Contexts.sharedInstance.gameInfo.stateInfo.State != BattleState.Battle_Running)
        {
            return;
        }
        // The step is the time speed times speed, applied per frame, and arrival is detected when
        // MoveTowards lands exactly on the target.
        var v = Vector2.MoveTowards(_SpriteHand.transform.position, to, _TimeService.GetTimeSpeed() * speed);
        if (v == to)
        {
            _SpriteHand.transform.position = from;
        }
        else
        {
            _SpriteHand.transform.position = v;
        }
        var distance = Vector2.Distance(from, _SpriteHand.transform.position);
        _SpriteDotLine.size = new Vector2(distance, _SpriteDotLine.size.y);
    }
}
