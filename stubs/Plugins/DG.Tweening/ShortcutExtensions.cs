// Stand-in for DOTween's ShortcutExtensions: tweens of a Transform (move, scale, rotate, punch, path) and of a
// Rigidbody's rotation, plus DOKill/DOComplete on any component. Each tween's target is the component.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, duration, () => target.position, v => target.position = v, endValue, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, duration, 0, endValue, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, duration, 1, endValue, snapping);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return Vector3Tween(target, duration, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), false);
        }

        // Fast: turns the shortest way to the end angles.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return RotateTween(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue, mode);
        }

        public static Tweener DORotate(this Rigidbody target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return RotateTween(target, duration, () => target.rotation.eulerAngles, v => target.MoveRotation(Quaternion.Euler(v)), endValue, mode);
        }

        // Shakes the local position in the punch direction, vibrato times, fading out and ending where it began;
        // elasticity (0..1) scales the swings back past the start.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            Tweener t = new Tweener(target, duration, () => from = target.localPosition, (e, loop) =>
            {
                float swing = Mathf.Sin(e * Mathf.PI * vibrato);
                if (swing < 0f)
                {
                    swing *= elasticity;
                }
                target.localPosition = Snap(from + punch * (swing * (1f - e)), snapping);
            });
            t.easeType = Ease.Linear;
            return t;
        }

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathMode and gizmoColor are unused here, so no path gizmo is drawn in the Scene
            // view, as DOTween draws one.
            return PathTween(target, duration, () => target.position, v => target.position = v, path, pathType, resolution);
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return PathTween(target, duration, () => target.localPosition, v => target.localPosition = v, path, pathType, resolution);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTween.Complete(target, withCallbacks);
        }

        internal static Tweener Vector3Tween(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, bool snapping)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = getter(), (e, loop) => setter(Snap(from + (endValue - from) * e, snapping)));
        }

        private static Tweener AxisTween(Transform target, float duration, int axis, float endValue, bool snapping)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition[axis], (e, loop) =>
            {
                Vector3 p = target.localPosition;
                float v = from + (endValue - from) * e;
                p[axis] = snapping ? Mathf.Round(v) : v;
                target.localPosition = p;
            });
        }

        private static Tweener RotateTween(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, RotateMode mode)
        {
            Vector3 from = Vector3.zero;
            Vector3 change = Vector3.zero;
            return new Tweener(target, duration, () =>
            {
                from = getter();
                change = endValue - from;
                // Only Fast is handled on its own. WorldAxisAdd and LocalAxisAdd also take
                // endValue as absolute angles and turn through the raw difference, where DOTween
                // adds endValue as a further turn about the world or local axes.
                if (mode == RotateMode.Fast)
                {
                    change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
                }
            }, (e, loop) => setter(from + change * e));
        }

        private static float Shortest(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
            {
                angle -= 360f;
            }
            else if (angle < -180f)
            {
                angle += 360f;
            }
            return angle;
        }

        // Moves along the way points (starting from the current value) at an even speed; CatmullRom runs a smooth
        // curve through them, sampled resolution times per segment.
        private static Tweener PathTween(Transform target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3[] path, PathType pathType, int resolution)
        {
            List<Vector3> line = new List<Vector3>();
            List<float> lengths = new List<float>();
            return new Tweener(target, duration, () =>
            {
                List<Vector3> points = new List<Vector3>();
                points.Add(getter());
                points.AddRange(path);
                line.Clear();
                line.Add(points[0]);
                for (int i = 0; i < points.Count - 1; i++)
                {
                    if (pathType == PathType.CatmullRom)
                    {
                        Vector3 p0 = points[i > 0 ? i - 1 : i];
                        Vector3 p3 = points[i + 2 < points.Count ? i + 2 : i + 1];
                        int steps = Math.Max(1, resolution);
                        for (int s = 1; s <= steps; s++)
                        {
                            line.Add(CatmullRom(p0, points[i], points[i + 1], p3, (float)s / steps));
                        }
                    }
                    else
                    {
                        line.Add(points[i + 1]);
                    }
                }
                lengths.Clear();
                lengths.Add(0f);
                for (int i = 1; i < line.Count; i++)
                {
                    lengths.Add(lengths[i - 1] + Vector3.Distance(line[i - 1], line[i]));
                }
            }, (e, loop) =>
            {
                float total = lengths[lengths.Count - 1];
                float want = Mathf.Clamp01(e) * total;
                int i = 1;
                while (i < line.Count - 1 && lengths[i] < want)
                {
                    i++;
                }
                if (line.Count == 1 || total <= 0f)
                {
                    setter(line[line.Count - 1]);
                    return;
                }
                float segment = lengths[i] - lengths[i - 1];
                float f = segment > 0f ? (want - lengths[i - 1]) / segment : 1f;
                setter(line[i - 1] + (line[i] - line[i - 1]) * f);
            });
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        internal static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }
    }
}
