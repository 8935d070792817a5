// Stand-in for DOTween Pro's DOTweenAnimation component: a tween set up in the prefab (here in the
// view file) that the code plays by id. Nothing is animated on screen; the tween keeps the timing
// (delay, duration, loops, ease, update mode) and raises the prefab's onStart / onComplete events.
// Stand-in defaults: autoPlay false (the forms play their tweens by id), isIndependentUpdate true
// (UI tweens also run while the game is paused at time scale 0).
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public float duration = 1f;
        public float delay;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public Ease easeType = Ease.OutQuad;
        public bool isIndependentUpdate = true;
        public bool autoPlay;
        public bool autoKill = true;
        public UnityEvent onStart = new UnityEvent();
        public UnityEvent onComplete = new UnityEvent();

        Tween tween;
        float progress;

        void Start()
        {
            if (autoPlay)
                DOPlay();
        }

        void OnDestroy()
        {
            if (tween != null)
                tween.Kill();
        }

        // Made paused on first use, and made again after it was killed (autoKill on completion).
        Tween GetTween()
        {
            if (tween == null || !tween.active)
            {
                progress = 0f;
                tween = DOTween.To(() => progress, x => progress = x, 1f, duration)
                    .SetDelay(delay).SetLoops(loops, loopType).SetEase(easeType)
                    .SetUpdate(isIndependentUpdate).SetAutoKill(autoKill)
                    .OnStart(() => onStart?.Invoke()).OnComplete(() => onComplete?.Invoke())
                    .Pause();
                tween.target = this;
            }
            return tween;
        }

        public void DOPlay()
        {
            GetTween().Play();
        }

        public void DOPlayById(string id)
        {
            if (this.id == id)
                DOPlay();
        }

        public void DORestart(bool fromHere = false)
        {
            GetTween().Restart();
        }

        public void DORestartById(string id)
        {
            if (this.id == id)
                DORestart();
        }

        public void DORewind()
        {
            if (tween != null)
                tween.Rewind();
        }

        public void DOPauseAllById(string id)
        {
            if (this.id == id && tween != null)
                tween.Pause();
        }
    }
}
