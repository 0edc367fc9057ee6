// Stand-in for DOTween's Sequence: tweens and callbacks laid one after another on a time line; the sequence
// drives the tweens put in it.
using System.Collections.Generic;

namespace DG.Tweening
{
    public class Sequence : Tween
    {
        private class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Item> _items = new List<Item>();

        internal Sequence()
        {
            easeType = Ease.Linear;
            DOTween.Add(this);
        }

        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            t.inSequence = true;
            _items.Add(new Item { start = duration, tween = t });
            duration += t.FullDuration;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _items.Add(new Item { start = duration, callback = callback });
            return this;
        }

        protected override void Startup()
        {
        }

        protected override void Apply(float eased, int loop)
        {
            float time = eased * duration;
            for (int i = 0; i < _items.Count; i++)
            {
                Item item = _items[i];
                // An item marked done is never visited again, so a sequence with loops or Yoyo
                // does not replay its tweens or callbacks after the first pass. DOTween rewinds
                // and replays them on each loop.
                if (item.done || time < item.start)
                {
                    continue;
                }
                if (item.callback != null)
                {
                    item.done = true;
                    item.callback();
                }
                else if (item.tween.active)
                {
                    float local = time - item.start - item.tween.delay;
                    if (local >= 0f)
                    {
                        item.tween.Goto(local);
                    }
                    item.done = item.tween.IsComplete();
                }
            }
        }

        internal override void OnKilled()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].tween != null)
                {
                    _items[i].tween.Kill();
                }
            }
        }
    }
}
