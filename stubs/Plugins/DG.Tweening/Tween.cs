// Stand-in for DOTween's Tween: something that runs over the engine's frames (DOTween advances it by
// Time.deltaTime each frame), after an optional delay, for one or more loops, eased, and fires onStart when it
// begins, onUpdate after each step, onComplete when it ends and onKill when it is removed.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        public object target;
        public TweenCallback onStart;
        public TweenCallback onUpdate;
        public TweenCallback onComplete;
        public TweenCallback onKill;

        // Length of one loop, and the time reached inside the current loop.
        public float duration;
        public float position;

        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease easeType = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal bool isPlaying = true;
        internal bool active = true;
        internal bool inSequence;

        private bool _started;
        private bool _complete;
        private float _elapsed;

        internal bool IsComplete()
        {
            return _complete;
        }

        // Time this tween takes inside a sequence (delay plus all loops; an endless tween counts one loop).
        internal float FullDuration
        {
            get { return delay + duration * (loops < 0 ? 1 : loops); }
        }

        // Advances a tween that runs on its own by dt seconds; true once it has completed.
        internal bool Advance(float dt)
        {
            _elapsed += dt;
            if (_elapsed < delay)
            {
                return false;
            }
            Goto(_elapsed - delay);
            return _complete;
        }

        // Moves to a time measured from the end of the delay: starts the tween if needed, applies the value
        // and fires onUpdate, and onComplete when the last loop is reached.
        internal virtual void Goto(float time)
        {
            if (_complete)
            {
                return;
            }
            if (!_started)
            {
                _started = true;
                Startup();
                if (onStart != null)
                {
                    onStart();
                }
            }
            bool ends = loops >= 0 && time >= duration * loops;
            int loop;
            if (ends)
            {
                loop = loops > 0 ? loops - 1 : 0;
                position = duration;
            }
            else
            {
                loop = duration > 0f ? (int)(time / duration) : 0;
                position = time - loop * duration;
            }
            float t = duration > 0f ? position / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            Apply(EaseManager.Evaluate(easeType, easeCurve, t), loop);
            if (onUpdate != null)
            {
                onUpdate();
            }
            if (ends)
            {
                _complete = true;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        // Kills the tween: with complete it first jumps to its end and fires onComplete.
        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            if (complete && !_complete)
            {
                Goto(FullDuration - delay);
            }
            active = false;
            DOTween.Remove(this);
            OnKilled();
            if (onKill != null)
            {
                onKill();
            }
        }

        internal virtual void OnKilled()
        {
        }

        // Called when the tween starts (after its delay): reads its start values.
        protected abstract void Startup();

        // Applies the eased position (0..1, beyond for Back/Elastic) of the given loop.
        protected abstract void Apply(float eased, int loop);
    }
}
