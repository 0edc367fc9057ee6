// Stand-in for Unity's coroutine types: Coroutine (a running iterator stepped by PlayerLoop after Update) and the
// yield instructions WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate,
// CustomYieldInstruction; and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        float resumeTime;
        int waitFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
        }

        internal bool WaitsForEndOfFrame
        {
            get { return waitFor is WaitForEndOfFrame; }
        }

        // True when the current wait is over (checked once per frame, after Update).
        internal bool Ready(bool endOfFrame)
        {
            if (done)
            {
                return false;
            }
            if (waitFor is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || Time.frameCount <= waitFrame)
            {
                return false;
            }
            // WaitForFixedUpdate resumes here like a yielded null, on the next frame after Update;
            // Unity resumes it after the next physics step instead.
            if (waitFor == null || waitFor is WaitForFixedUpdate)
            {
                return true;
            }
            if (waitFor is WaitForSeconds)
            {
                return Time.time >= resumeTime;
            }
            if (waitFor is Coroutine)
            {
                return ((Coroutine)waitFor).done;
            }
            if (waitFor is CustomYieldInstruction)
            {
                return !((CustomYieldInstruction)waitFor).keepWaiting;
            }
            if (waitFor is AsyncOperation)
            {
                return ((AsyncOperation)waitFor).isDone;
            }
            return true;
        }

        // Runs the iterator up to its next yield; marks the coroutine done at its end.
        internal void Advance()
        {
            while (!done)
            {
                if (stack.Count == 0)
                {
                    done = true;
                    return;
                }
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator && !(current is CustomYieldInstruction))
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                waitFor = current;
                waitFrame = Time.frameCount;
                if (current is WaitForSeconds)
                {
                    resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                }
                if (current is Coroutine && ((Coroutine)current).done)
                {
                    continue;
                }
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    // Stand-in for Unity's AsyncOperation: the loads here finish at once, so it is done when created.
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unity's AsyncOperation also has allowSceneActivation, priority and a completed event;
        /// none of them exist in this stub.
        /// </summary>
        public bool isDone { get; internal set; } = true;

        public float progress
        {
            // This stub reports only 0 or 1, while Unity reports fractional progress as an
            // operation loads.
            get { return isDone ? 1f : 0f; }
        }
    }
}
