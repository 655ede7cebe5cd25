// Stand-in for the Unity engine's animation types (Animation, AnimationState, AnimationClip, Animator,
// RuntimeAnimatorController, AnimatorOverrideController, AnimationClipPair): plain holders. Animation keeps its
// clips by name and Play only records which clip is playing; nothing is animated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length;
    }

    public sealed class AnimationState
    {
        internal AnimationClip m_clip;
        internal string m_name;

        public float speed = 1f;
        public float time;

        public AnimationClip clip
        {
            get { return m_clip; }
        }

        public float length
        {
            get { return m_clip == null ? 0f : m_clip.length; }
        }

        public string name
        {
            get { return m_name; }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> m_states = new List<AnimationState>();
        private AnimationClip m_clip;
        private string m_playing;

        // The default clip (played by Play()).
        public AnimationClip clip
        {
            get { return m_clip; }
            set
            {
                m_clip = value;
                if (value != null && State(value.name) == null)
                {
                    AddClip(value, value.name);
                }
            }
        }

        public bool IsPlaying(string name)
        {
            return m_playing == name;
        }

        public AnimationState this[string name]
        {
            get { return State(name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = new AnimationState();
            state.m_clip = clip;
            state.m_name = newName;
            m_states.Add(state);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = State(name);
            return state == null ? null : state.clip;
        }

        public bool Play()
        {
            if (m_clip == null)
            {
                return false;
            }
            m_playing = m_clip.name;
            return true;
        }

        public bool Play(string animation)
        {
            if (State(animation) == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            m_playing = animation;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void Stop()
        {
            m_playing = null;
        }

        private AnimationState State(string name)
        {
            foreach (AnimationState state in m_states)
            {
                if (state.name == name)
                {
                    return state;
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return m_states.GetEnumerator();
        }
    }

    public class RuntimeAnimatorController : Object
    {
        internal List<AnimationClip> m_clips = new List<AnimationClip>();
    }

    public sealed class AnimationClipPair
    {
        public AnimationClip originalClip;
        public AnimationClip overrideClip;
    }

    public sealed class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        public AnimationClipPair[] clips
        {
            get
            {
                List<AnimationClipPair> pairs = new List<AnimationClipPair>();
                if (runtimeAnimatorController != null)
                {
                    foreach (AnimationClip c in runtimeAnimatorController.m_clips)
                    {
                        AnimationClipPair pair = new AnimationClipPair();
                        pair.originalClip = c;
                        pair.overrideClip = c;
                        pairs.Add(pair);
                    }
                }
                return pairs.ToArray();
            }
        }
    }

    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }
}
