/*
 * Flashes a stretched line between two points. Show places the object at their midpoint at z -3,
 * rotates it to the direction between them, and scales it by their distance within a minimum and
 * an optional maximum. A DOTween sequence then shrinks it to zero over 0.3 seconds and deactivates
 * the GameObject.
 */
using DG.Tweening;
using iSlash;
using UnityEngine;

public class FlashLine : MonoBehaviour
{
    protected float _angle;
    protected Vector2 _scale = Vector2.one;
    public Vector2 MinScale = new Vector2(0.5f, 0.5f);
    public Vector2 MaxScale = new Vector2(0.0f, 0.0f);
    public Vector2 ScaleFacor = new Vector2(0.85f, 0.85f);

    public void Show(Vector2 point1, Vector2 point2)
    {
        float dis = Vector2.Distance(point1, point2);

        _angle = SlashMath.Angle2D(1.0f, 0.0f, (point1.x - point2.x), (point1.y - point2.y));
        // Scale is the distance times the factor, but never below MinScale. For example, distance
        // 4 gives 4 × 0.85 = 3.4, while distance 0.4 gives 0.34, which is raised to 0.5.
        _scale.x = Mathf.Max(MinScale.x, dis * ScaleFacor.x);
        _scale.y = Mathf.Max(MinScale.y, dis * ScaleFacor.y);

        // A MaxScale component of zero or less turns the cap off. The default of (0, 0) leaves
        // both axes uncapped.
        if (MaxScale.x > 0.0f)
            _scale.x = Mathf.Min(_scale.x, MaxScale.x);
        if (MaxScale.y > 0.0f)
            _scale.y = Mathf.Min(_scale.y, MaxScale.y);

        gameObject.transform.position = GetPosition(point1, point2);

        gameObject.transform.eulerAngles = new Vector3(0.0f, 0.0f, _angle);

        gameObject.transform.localScale = new Vector3(_scale.x, _scale.y, 1.0f);

        PlayAnimation();

    }

    protected Vector3 GetPosition(Vector2 point1, Vector2 point2)
    {
        return new Vector3((point1.x + point2.x) * 0.5f, (point1.y + point2.y) * 0.5f, -3f);
    }


    void PlayAnimation()
    {
        Sequence tw = DOTween.Sequence();
        tw.Append(gameObject.transform.DOScale(new Vector3(0.0f, 0.0f, 1), 0.3f));
        tw.onComplete = OnAnimationDidFinish;
        tw.Play();
    }

    void OnAnimationDidFinish()
    {
        gameObject.SetActive(false) ;
    }
}
