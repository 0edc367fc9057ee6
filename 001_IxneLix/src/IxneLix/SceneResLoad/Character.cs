/*
 * A character of the home scenes and dialogues: it walks to a point at a fixed speed, turns to an
 * angle, and plays animations through animatorPlayer. OnMoveEnd runs when a walk or turn ends.
 * EnableResponse says whether it reacts to clicks.
 */
using System;
using UnityEngine;

namespace IxneLix.SceneResLoad
{
    public class Character : ActorBase
    {
        public float moveSpeed = 2f;
        public float rotateSpeed = 360f;
        public Action OnMoveEnd;
        public bool EnableResponse = true;
        public AnimatorPlayer animatorPlayer;

        private bool _moving;
        private bool _rotating;
        private bool _stopped;
        private Vector3 _target;
        private Quaternion _targetRotation;

        public override void OnCreate(int triggerId)
        {
            id = triggerId;
            Init();
        }

        public void Init()
        {
            if (animatorPlayer == null)
            {
                animatorPlayer = new AnimatorPlayer(GetComponentInChildren<Animator>());
            }
        }

        /// <summary>
        /// Ends any walk or turn where the character stands, without OnMoveEnd, and stops its animations.
        /// </summary>
        public void Reset()
        {
            _moving = false;
            _rotating = false;
            _stopped = false;
            OnMoveEnd = null;
            Init();
            animatorPlayer.Reset();
        }

        public void MoveTo(Vector3 target)
        {
            _target = target;
            _moving = true;
        }

        public void RotateTo(Vector3 eulerAngles)
        {
            _targetRotation = Quaternion.Euler(eulerAngles);
            _rotating = true;
        }

        /// <summary>
        /// Pauses (true) or resumes (false) a walk or turn.
        /// </summary>
        public void SetStop(bool stop)
        {
            _stopped = stop;
        }

        /// <summary>
        /// Finishes a walk or turn at once at its end point, without OnMoveEnd.
        /// </summary>
        public void CompletePreviousAction()
        {
            if (_moving)
            {
                transform.position = _target;
            }
            if (_rotating)
            {
                transform.rotation = _targetRotation;
            }
            _moving = false;
            _rotating = false;
            OnMoveEnd = null;
        }

        private void Update()
        {
            if (animatorPlayer != null)
            {
                animatorPlayer.Update(Time.deltaTime);
            }
            if (_stopped || (!_moving && !_rotating))
            {
                return;
            }
            if (_moving)
            {
                Vector3 left = _target - transform.position;
                float step = moveSpeed * Time.deltaTime;
                _moving = left.magnitude > step;
                transform.position = _moving ? transform.position + left.normalized * step : _target;
            }
            if (_rotating)
            {
                float angle = Quaternion.Angle(transform.rotation, _targetRotation);
                float step = rotateSpeed * Time.deltaTime;
                _rotating = angle > step;
                transform.rotation = _rotating ? Quaternion.Slerp(transform.rotation, _targetRotation, step / angle) : _targetRotation;
            }
            if (!_moving && !_rotating && OnMoveEnd != null)
            {
                Action onMoveEnd = OnMoveEnd;
                OnMoveEnd = null;
                onMoveEnd();
            }
        }
    }
}
