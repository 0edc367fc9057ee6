/*
 * Acts as the event hub for level flow: level setup and start, and state enter and exit for
 * settlement, wait, obstacle checks and user input. It also carries reshuffle, swap success and
 * camera moves. Each Raise method invokes its event only when someone has subscribed, running
 * handlers synchronously in subscription order. RaiseWaitStateEnter alone also pushes a client
 * event. LevelProgress hooks both wait-state and settlement entry to refresh collection progress.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class LevelLogicDelegate : SingletonDestroyOnLoad<LevelLogicDelegate>
    {
        public event LevelEvent OnLevelSetup;
        public void RaiseLevelSetup(Level level)
        {
            if (OnLevelSetup != null)
            {
                OnLevelSetup(level);
            }
        }

        public event LevelEvent OnLevelStart;
        public void RaiseLevelStart(Level level)
        {
            if (OnLevelStart != null)
            {
                OnLevelStart(level);
            }
        }


        /// <summary>
        /// LevelProgress subscribes its wait-state handler here too, so entering settlement also
        /// recomputes collection progress.
        /// </summary>
        public event StateEvent OnSettlementStateEnter;
        public void RaiseSettlementStateEnter()
        {
            if (OnSettlementStateEnter != null)
            {
                OnSettlementStateEnter();
            }
        }

        public event StateEvent OnSettlementStateExit;
        public void RaiseSettlementStateExit()
        {
            if (OnSettlementStateExit != null)
            {
                OnSettlementStateExit();
            }
        }

        public event StateEvent OnWaitStateEnter;
        public void RaiseWaitStateEnter()
        {
            if (OnWaitStateEnter != null)
            {
                OnWaitStateEnter();
            }

            // Pushed after local handlers and even when there are none, so client-event listeners
            // learn of the wait state regardless of delegate subscribers.
            ClientEventHelper.PushEvent(GameEventID.E_Game_EnterWait);
        }

        public event StateEvent OnWaitStateExit;
        public void RaiseWaitStateExit()
        {
            if (OnWaitStateExit != null)
            {
                OnWaitStateExit();
            }
        }

        public event StateEvent OnCheckObstaclesEnter;
        public void RaiseCheckObstaclesStateEnter()
        {
            if (OnCheckObstaclesEnter != null)
            {
                OnCheckObstaclesEnter();
            }
        }

        public event StateEvent OnCheckObstaclesExit;
        public void RaiseCheckObstaclesStateExit()
        {
            if (OnCheckObstaclesExit != null)
            {
                OnCheckObstaclesExit();
            }
        }

        

        public event ReshuffleEvent OnReshuffle;
        /// <summary>
        /// setupFrame and animFrame are passed through unchanged, along with the same reshuffle
        /// list instance.
        /// </summary>
        public void RaiseReshuffle(List<ReshuffleChips> reshuffleChips, int setupFrame, int animFrame)
        {
            if (OnReshuffle != null)
            {
                OnReshuffle(reshuffleChips, setupFrame, animFrame);
            }
        }

        public event StateEvent OnSwapSuccess;
        public void RaiseSwapSuccess()
        {
            if (OnSwapSuccess != null)
            {
                OnSwapSuccess();
            }
        }

        public event StateEvent OnWaitUserInputEnter;
        public void RaiseWaitUserInputEnter()
        {
            if (OnWaitUserInputEnter != null)
            {
                OnWaitUserInputEnter();
            }
        }

        public event StateEvent OnWaitUserInputExit;
        public void RaiseWaitUserInputExit()
        {
            if (OnWaitUserInputExit != null)
            {
                OnWaitUserInputExit();
            }
        }


        /// <summary>
        /// Both ints are forwarded as given: the camera index first, then animFrame, in the order
        /// Action&lt;int,int&gt; fixes.
        /// </summary>
        public event Action<int, int> OnMoveCamera;
        public void RaiseMoveCamera(int cameraIndex, int animFrame)
        {
            if (OnMoveCamera != null)
            {
                OnMoveCamera(cameraIndex, animFrame);
            }
        }
    }
}
