// Stand-in for Unity's Animator: named states played from a normalized time, parameters kept, and the
// animation events of a state's clip sent as messages to the Animator's object as the state plays. The
// states and their events come from a RuntimeAnimatorController that the scene fills (Unity's is an asset).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        /// <summary>Stand-in: settable here; Unity's comes from the clip's curves.</summary>
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];

        public void AddEvent(AnimationEvent evt)
        {
            var list = new List<AnimationEvent>(events) { evt };
            events = list.ToArray();
        }
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>Stand-in: the states, one clip each, named as the clip; settable here.</summary>
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }

        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        [NonSerialized] private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] private string stateName;
        [NonSerialized] private AnimationClip clip;
        [NonSerialized] private float stateTime;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (normalizedTime == float.NegativeInfinity)
            {
                if (stateName == this.stateName)
                    return;
                normalizedTime = 0f;
            }
            this.stateName = stateName;
            clip = null;
            if (runtimeAnimatorController != null)
            {
                foreach (var c in runtimeAnimatorController.animationClips)
                {
                    if (c != null && c.name == stateName)
                        clip = c;
                }
            }
            stateTime = normalizedTime * (clip != null ? clip.length : 0f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = clip != null ? clip.length : 0f;
            return new AnimatorStateInfo { length = length, normalizedTime = length > 0f ? stateTime / length : 1f };
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }

        public void SetFloat(string name, float value) { parameters[name] = value; }

        /// <summary>Plays the state on by the frame's length; events passed on the way are sent.</summary>
        internal void Tick(float deltaTime)
        {
            if (clip == null)
                return;
            float from = stateTime;
            float to = Mathf.Min(stateTime + deltaTime * speed, clip.length);
            stateTime = to;
            foreach (var evt in clip.events)
            {
                if (evt.time >= from && (evt.time < to || (evt.time == to && from < to && to == clip.length)))
                    Engine.SendMessage(gameObject, evt.functionName, null);
            }
        }
    }
}
