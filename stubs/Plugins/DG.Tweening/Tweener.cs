// Stand-in for DOTween's Tweener: tweens one value from its value at the start to an end value, writing it
// through a setter each frame.
using System;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        private readonly Action _startup;
        private readonly Action<float, int> _apply;

        // startup reads the start value when the tween starts; apply writes the value for an eased position
        // in a loop.
        internal Tweener(object target, float duration, Action startup, Action<float, int> apply)
        {
            this.target = target;
            this.duration = duration;
            _startup = startup;
            _apply = apply;
            DOTween.Add(this);
        }

        protected override void Startup()
        {
            _startup();
        }

        protected override void Apply(float eased, int loop)
        {
            _apply(eased, loop);
        }
    }
}
