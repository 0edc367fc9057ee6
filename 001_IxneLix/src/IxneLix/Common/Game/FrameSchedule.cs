/*
 * The level's clock. Every engine frame is one logic frame: FrameCount goes up by one, then the
 * registered actions run by priority (birth points, then the cells' begin, tick and end passes,
 * then the rest, then replay input), and last the display actions. Logic runs frame by frame rather
 * than by time so a recorded input log replays to the same board. Actions added or removed while a
 * pass runs take effect from the next pass.
 */
using System;
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public class FrameSchedule : GameSingletonBase<FrameSchedule>
    {
        // The logic frame rate the Match3Config frame counts are written for.
        private const float FramesPerSecond = 60f;

        private class FrameAction : IFrameActionIndex
        {
            public Action Action;
            public int LeftFrames;
            public bool Removed;

            public void Remove()
            {
                Removed = true;
            }
        }

        private readonly List<FrameAction>[] _actions = new List<FrameAction>[(int)eFrameActionPriority.COUNT];
        private readonly List<FrameAction> _displayActions = new List<FrameAction>();
        private readonly List<FrameAction> _running = new List<FrameAction>();

        public int FrameCount { get; private set; }

        public float FrameToTime(int frame)
        {
            return frame / FramesPerSecond;
        }

        /// <summary>
        /// Runs action every frame until removed; index places it within its priority (-1 appends).
        /// </summary>
        public IFrameActionIndex RegisterAction(eFrameActionPriority priority, Action action, int index = -1)
        {
            return Add(GetList(priority), action, 0, index);
        }

        /// <summary>
        /// Runs action once, delayFrame frames from now (0 or less: on the next pass).
        /// </summary>
        public IFrameActionIndex RegisterDelayAction(eFrameActionPriority priority, Action action, int delayFrame, int index = -1)
        {
            return Add(GetList(priority), action, Math.Max(delayFrame, 1), index);
        }

        /// <summary>
        /// Runs action every frame after the logic, for movement and other display work.
        /// </summary>
        public IFrameActionIndex RegisterDisplayAction(Action action)
        {
            return Add(_displayActions, action, 0, -1);
        }

        public void RemoveAction(IFrameActionIndex index)
        {
            if (index != null)
            {
                index.Remove();
            }
        }

        private List<FrameAction> GetList(eFrameActionPriority priority)
        {
            var list = _actions[(int)priority];
            if (list == null)
            {
                list = new List<FrameAction>();
                _actions[(int)priority] = list;
            }
            return list;
        }

        private static IFrameActionIndex Add(List<FrameAction> list, Action action, int delayFrame, int index)
        {
            var frameAction = new FrameAction { Action = action, LeftFrames = delayFrame };
            if (index < 0 || index > list.Count)
            {
                list.Add(frameAction);
            }
            else
            {
                list.Insert(index, frameAction);
            }
            return frameAction;
        }

        private void Update()
        {
            FrameCount++;
            for (int i = 0; i < _actions.Length; i++)
            {
                if (_actions[i] != null)
                {
                    Run(_actions[i]);
                }
            }
            Run(_displayActions);
        }

        private void Run(List<FrameAction> list)
        {
            _running.Clear();
            _running.AddRange(list);
            for (int i = 0; i < _running.Count; i++)
            {
                var frameAction = _running[i];
                if (frameAction.Removed)
                {
                    continue;
                }
                if (frameAction.LeftFrames > 0)
                {
                    // A delayed action fires once, on the frame its delay runs out.
                    if (--frameAction.LeftFrames > 0)
                    {
                        continue;
                    }
                    frameAction.Removed = true;
                }
                frameAction.Action();
            }
            list.RemoveAll(a => a.Removed);
        }
    }
}
