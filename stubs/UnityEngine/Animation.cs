// Stand-in for Unity's Animator: parameters, and a controller of clips. The first clip is the
// default state; SetTrigger plays the clip of that name once at the "Speed" parameter's speed and
// sends its events as messages at their times. A trigger set while its clip plays is held until
// the clip ends, as Unity holds a trigger until a transition takes it.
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
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] string trigger;
        [NonSerialized] AnimationClip current;
        [NonSerialized] float clipTime;

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { trigger = name; }

        AnimationClip Default
        {
            get
            {
                AnimationClip[] clips = runtimeAnimatorController == null ? new AnimationClip[0] : runtimeAnimatorController.animationClips;
                return clips.Length > 0 ? clips[0] : null;
            }
        }

        AnimationClip Clip(string name)
        {
            if (runtimeAnimatorController == null) return null;
            return Array.Find(runtimeAnimatorController.animationClips, c => c.name == name);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip clip = current ?? Default;
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
        }

        internal override void EngineUpdate()
        {
            if (current == null) current = Default;
            if (current == Default && trigger != null)
            {
                AnimationClip next = Clip(trigger);
                trigger = null;
                if (next != null) { current = next; clipTime = 0f; }
            }
            if (current == null) return;
            float speed = floats.ContainsKey("Speed") ? floats["Speed"] : 1f;
            float from = clipTime;
            clipTime += Time.deltaTime * speed;
            foreach (AnimationEvent e in current.events)
                if ((from == 0f ? e.time >= 0f : e.time > from) && e.time <= clipTime)
                    gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
            if (clipTime >= current.length)
            {
                if (current == Default) clipTime = current.length > 0f ? clipTime % current.length : 0f;
                else { current = Default; clipTime = 0f; }
            }
        }
    }
}
