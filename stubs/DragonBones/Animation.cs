// Stand-in for DragonBones.Animation (the armature's animation player): Play times the named
// animation by scaled Time.deltaTime, once a frame from UnityEngine.Engine.Animate, while its
// armature is active and enabled; a finite play dispatches "complete" once at its end.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class Animation
    {
        // Only finite plays need timing: looping ones never dispatch anything.
        private static readonly List<Animation> _playing = new List<Animation>();
        private static bool _hooked;

        internal readonly UnityArmatureComponent armature;
        private int _playTimes;
        private float _elapsed;
        private bool _isPlaying;

        internal Animation(UnityArmatureComponent armature)
        {
            this.armature = armature;
        }

        public AnimationState lastAnimationState { get; private set; }

        public List<string> animationNames { get { return armature.AnimationNames; } }

        /// <summary>playTimes > 0 plays that many times then completes; 0 and -1 loop.</summary>
        public AnimationState Play(string animationName, int playTimes = -1)
        {
            lastAnimationState = new AnimationState { name = animationName, totalTime = armature.LengthOf(animationName) };
            _playTimes = playTimes;
            _elapsed = 0f;
            _isPlaying = true;
            if (playTimes > 0 && !_playing.Contains(this))
            {
                _playing.Add(this);
            }
            if (!_hooked)
            {
                _hooked = true;
                Engine.Animate += Step;
                Engine.Resetting += _playing.Clear;
            }
            return lastAnimationState;
        }

        private static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Animation a in _playing.ToArray())
            {
                if (a.armature == null || !a._isPlaying || a._playTimes <= 0)
                {
                    _playing.Remove(a);
                    continue;
                }
                if (!a.armature.isActiveAndEnabled)
                {
                    continue;
                }
                a._elapsed += dt;
                if (a._elapsed + 1e-5f >= a._playTimes * a.lastAnimationState.totalTime)
                {
                    a._isPlaying = false;
                    _playing.Remove(a);
                    a.armature.Dispatch(EventObject.COMPLETE);
                }
            }
        }
    }
}
