/*
 * Plays a character's animations by state name, one after another, on its Animator; each lasts its
 * clip's length (1 s when the state has no clip). When the list ends the registered callbacks run
 * once and the character goes back to idle. Driven by Character.Update.
 */
using System;
using System.Collections.Generic;
using IxneLix.AurorNode;
using UnityEngine;

namespace IxneLix.SceneResLoad
{
    public class AnimatorPlayer
    {
        public const string IdleState = "idle";

        private Animator _animator;
        private Queue<string> _queue = new Queue<string>();
        private float _left;
        private bool _playing;
        private Action _onComplete;

        public AnimatorPlayer(Animator animator)
        {
            _animator = animator;
        }

        public void Play(string name)
        {
            _queue = new Queue<string>();
            _queue.Enqueue(name);
            _playing = true;
            Next();
        }

        /// <summary>
        /// The animation list of a dialogue node (CharacterCreate/CharacterAnimator).
        /// </summary>
        public void Play(List<ListStringItem> names)
        {
            _queue = new Queue<string>();
            foreach (ListStringItem name in names)
            {
                _queue.Enqueue(name);
            }
            _playing = true;
            Next();
        }

        public void RegisterCompleteEvent(Action onComplete)
        {
            _onComplete += onComplete;
        }

        /// <summary>
        /// Stops the list and drops the callbacks without running them.
        /// </summary>
        public void Reset()
        {
            _queue.Clear();
            _playing = false;
            _onComplete = null;
        }

        public void PlayIdle()
        {
            Reset();
            PlayState(IdleState);
        }

        public void Update(float deltaTime)
        {
            if (!_playing)
            {
                return;
            }
            _left -= deltaTime;
            if (_left <= 0f)
            {
                Next();
            }
        }

        private void Next()
        {
            if (_queue.Count > 0)
            {
                _left = PlayState(_queue.Dequeue());
                return;
            }
            _playing = false;
            Action onComplete = _onComplete;
            _onComplete = null;
            PlayState(IdleState);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        private float PlayState(string name)
        {
            if (_animator == null)
            {
                return 1f;
            }
            _animator.Play(name);
            AnimatorClipInfo[] clips = _animator.GetCurrentAnimatorClipInfo(0);
            return clips.Length > 0 && clips[0].clip != null ? clips[0].clip.length : 1f;
        }
    }
}
