/*
 * A static tutorial marker. It places itself at the step's from point, rotates and sizes the
 * dotted line to span from the start to the end, and puts the red sprite at the midpoint, shifted
 * by an optional offset.
 */
using Entitas;
using UnityEngine;

public class TutorialRedLineView : ABSTutorialView
{
    public SpriteRenderer _SpriteRed;
    public SpriteRenderer _SpriteDotLine;
    
    public override void Link(IEntity entity, IContext context)
    {
        base.Link(entity, context);
        var tutorialInfo = _entity.tutorialStep.Info;
        var from = new Vector3(tutorialInfo.GetFloatParam("fromX"),
            tutorialInfo.GetFloatParam("fromY"));
        var to = new Vector3(tutorialInfo.GetFloatParam("toX"),
            tutorialInfo.GetFloatParam("toY"));
        transform.SetPositionX(from.x);
        transform.SetPositionY(from.y);
        var normalize = (from - to).normalized * 0.5f;
        var p1 = from + normalize;
        var p2 = to - normalize;
        _SpriteDotLine.transform.localRotation = Quaternion.Euler(0,0, iSlash.SlashMath.Angle2D(1, 0, p1.x - p2.x, p1.y - p2.y) + 180);
        var distance = Vector2.Distance(from, to);
        _SpriteDotLine.size = new Vector2(distance, _SpriteDotLine.size.y);
        // The midpoint is in local space, e.g. from (0,0) to (4,2) gives (2,1). The offset applies
        // only when both offsetX and offsetY are present.
        var normal = (to - from);
        var offset = Vector2.zero;
        if (tutorialInfo.HasParam("offsetX") && tutorialInfo.HasParam("offsetY"))
        {
            offset = new Vector2(tutorialInfo.GetFloatParam("offsetX"),
                                 tutorialInfo.GetFloatParam("offsetY"));
        }
        _SpriteRed.transform.localPosition = new Vector2(normal.x / 2, normal.y / 2) + offset;
        
    }
}
