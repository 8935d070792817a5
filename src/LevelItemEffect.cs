/*
 * Finishes an item pickup effect once its animation ends. OnEffectDone either reports back and
 * destroys the object at once, or first flies it toward a target while shrinking it away.
 * SetItemInfo supplies the callback and SetTargetPosition the flight vector; both must be set
 * before OnEffectDone runs for them to take part.
 */
using DG;
using DG.Tweening;
using Game;
using GameFramework.Event;
using UnityEngine;

public class LevelItemEffect : MonoBehaviour
{
    public int itemID = 0;     //用于区别不同的道具
    public delegate void Callback();
    private Callback callback;
    private Vector3 target = Vector3.zero;
    public LevelItemEffect ()
    {
    }

    void Start()
    {

    }

    public void OnEffectDone()
    {
        // A zero target, the default, means no flight.
        if (target == Vector3.zero)
        {
            if (callback != null)
            {
                callback();
            }

            Destroy(gameObject);
        }
        else
        {
            // The target is converted into the parent's local space as a direction and divided by
            // 2.2 to give the local destination.
            var movePos = transform.parent.transform.InverseTransformVector(target) / 2.2f;
            var sequence = DOTween.Sequence();
            // Independent update keeps the tween running while the time scale is zero.
            sequence.SetUpdate(true);
            var move = transform.DOLocalMove(movePos, 0.5f);
            var scale = transform.DOScale(0, 0.4f);
            sequence.Join(move);
            sequence.Join(scale);
            // The sequence ends with the 0.5 s move, after the 0.4 s shrink, and the callback runs
            // before the object is destroyed.
            sequence.SetAutoKill().OnComplete(() =>
            {
                if (callback != null)
                {
                    callback();
                }
                Destroy(gameObject);
            });
        }
    }

    public void SetItemInfo(int itemID, Callback callback)
    {
        this.itemID = itemID;
        this.callback = callback;
    }

    public void SetTargetPosition(Vector3 vec)
    {
        this.target = vec;
    }
}
