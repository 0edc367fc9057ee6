/*
 * Moves one display object's transform, one step per Tick (DisplayObject registers Tick as a
 * display action of FrameSchedule, so a move of N frames ends on the N-th frame). A move runs in a
 * straight line, along a raised quadratic Bezier arc, or follows an IMoveProgress that the logic
 * advances (falling chips). Paused while there is nothing to move.
 */
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class MoveController
    {
        public Transform Transform { get; set; }

        public bool Paused { get; set; }

        private Vector3 _from;
        private Vector3 _to;
        private Vector3 _control;
        private bool _bezier;
        private int _frames;
        private int _pastFrames;
        private IMoveProgress _progress;

        public void ImmediatelyMoveTo(Vector3 pos)
        {
            Stop();
            if (Transform != null)
            {
                Transform.position = pos;
            }
        }

        public void MoveTo(int frames, Vector3 dest)
        {
            Begin(frames, dest, false);
        }

        public void BezierMoveTo(int frames, Vector3 dest)
        {
            Begin(frames, dest, true);
        }

        public void MoveTo(IMoveProgress progress, Vector3 beginPos, Vector3 destPos)
        {
            Stop();
            if (progress == null || progress.IsCompleted)
            {
                ImmediatelyMoveTo(destPos);
                return;
            }
            _progress = progress;
            _from = beginPos;
            _to = destPos;
            Paused = false;
            Apply(Mathf.Clamp01(progress.CompletedPercent));
        }

        public void Tick()
        {
            if (Paused || Transform == null)
            {
                return;
            }
            if (_progress != null)
            {
                if (_progress.IsCompleted)
                {
                    ImmediatelyMoveTo(_to);
                    return;
                }
                Apply(Mathf.Clamp01(_progress.CompletedPercent));
                return;
            }
            _pastFrames++;
            if (_pastFrames >= _frames)
            {
                ImmediatelyMoveTo(_to);
                return;
            }
            Apply((float)_pastFrames / _frames);
        }

        public void Destroy()
        {
            Stop();
            Transform = null;
        }

        private void Begin(int frames, Vector3 dest, bool bezier)
        {
            if (frames <= 0 || Transform == null)
            {
                ImmediatelyMoveTo(dest);
                return;
            }
            Stop();
            _from = Transform.position;
            _to = dest;
            _bezier = bezier;
            if (bezier)
            {
                // the arc rises above the midpoint by half the distance travelled
                _control = (_from + _to) * 0.5f + Vector3.up * (Vector3.Distance(_from, _to) * 0.5f);
            }
            _frames = frames;
            _pastFrames = 0;
            Paused = false;
        }

        private void Apply(float t)
        {
            if (_bezier)
            {
                float u = 1f - t;
                Transform.position = _from * (u * u) + _control * (2f * u * t) + _to * (t * t);
            }
            else
            {
                Transform.position = Vector3.Lerp(_from, _to, t);
            }
        }

        private void Stop()
        {
            Paused = true;
            _progress = null;
            _bezier = false;
            _frames = 0;
            _pastFrames = 0;
        }
    }
}
