/*
 * Shows a cut warning: a two-point Vectrosity line between the given points, shortened at both
 * ends, with a red-cross sprite at its midpoint. Warning repositions both parts and redraws the
 * line. It then plays the cross's fade-and-grow tween alongside a blinking of the line's material,
 * and when the blinking ends the whole object is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Vectrosity;
using static BralaVik.GameBattleResource;

public class DotLine {
    private VectorLine _line;
    private GameObject _gameObject;
    private Material _material;
    private float _zvalue;
    private GameObject _redForkGameObject;
    private List<Vector3> _linePoints = new List<Vector3>(2);

    public DotLine(float z, Material lineMaterial)
    {
        _zvalue = z;
        // Line width scales with the screen: one 150th of its width, e.g. 6 pixels on a
        // 900-pixel-wide screen.
        _line = new VectorLine("WarningLine", _linePoints, Screen.width/150f, LineType.Continuous);
        _line.material = lineMaterial;
        _line.layer = LayerMask.NameToLayer("Default");
        _line.textureScale = 1f;
        _gameObject = _line.rectTransform.gameObject;
        _redForkGameObject = (GameObject)GameObject.Instantiate(BattleResource.GetAsset("P_RedFork"));
        _redForkGameObject.transform.parent = _gameObject.transform;
    }

    public GameObject gameObject
    {
        get { return _gameObject; }
    }

    public void Warning(Vector2 point1, Vector2 point2)
    {
        var shortendProportion = 0.075f;
        // Each end is pulled inward by a fixed 0.075 units along the line, not by a share of its
        // length. For example, (0,0) and (1,0) become (0.075,0) and (0.925,0).
        var direction = (point2 - point1).normalized * shortendProportion;
        _linePoints[0] = new Vector3(point1.x + direction.x, point1.y + direction.y, _zvalue);
        _linePoints[1] = new Vector3(point2.x - direction.x, point2.y - direction.y, _zvalue);

        var x = (_linePoints[0].x + _linePoints[1].x)/2f;
        var y = (_linePoints[0].y + _linePoints[1].y)/2f;
        // Trimming both ends equally keeps this midpoint equal to the midpoint of the original
        // points.
        _redForkGameObject.transform.position = new Vector2(x, y);

        _line.Draw3D();
        // The line's renderer material is fetched once, after the first Draw3D, and is reused by
        // every later blink.
        if (_material == null)
        {
            _material = _gameObject.GetComponent<Renderer>().material;
        }
        PlayWarningAnimation();
    }

    private void PlayWarningAnimation()
    {
        //红叉
        var redForkRenderer = _redForkGameObject.GetComponent<SpriteRenderer>();
        // The cross restarts from invisible and zero scale, so each warning replays the full 0.2 s
        // fade-and-grow.
        redForkRenderer.color = new Color(redForkRenderer.color.r, redForkRenderer.color.g, redForkRenderer.color.b, 0f);
        redForkRenderer.transform.localScale = Vector3.zero;
        var redForkTweener = DOTween.Sequence();
        redForkTweener.Join(redForkRenderer.DOFade(1f, 0.2f));
        redForkTweener.Join(redForkRenderer.transform.DOScale(new Vector3(1f,1f,1f), 0.2f));
        redForkTweener.SetAutoKill(true);
        redForkTweener.Play();
        //虚线
        _material.DOColor(new Color(0.2f, 0.2f, 0.2f, 0f), 0f);
        var lineTweener = DOTween.Sequence();
        lineTweener.Append(_material.DOColor(new Color(0.2f, 0.2f, 0.2f, 1f), 0.0f));
        lineTweener.AppendInterval(0.05f);
        lineTweener.Append(_material.DOColor(new Color(0.2f, 0.2f, 0.2f, 0f), 0.0f));
        lineTweener.AppendInterval(0.05f);
        lineTweener.onComplete = OnAnimationDidFinish;
        // Each loop shows the line for 0.05 s and hides it for 0.05 s, so 8 loops blink for 0.8 s
        // before OnAnimationDidFinish deactivates the object.
        lineTweener.SetLoops(8);
        lineTweener.Play();
    }

    private void OnAnimationDidFinish()
    {
        _gameObject.SetActive(false);
    }
}
