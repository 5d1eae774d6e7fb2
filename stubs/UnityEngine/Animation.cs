// Stand-in for the Unity engine (UnityEngine): legacy Animation, AnimationState and AnimationClip, kept plain for the game scripts.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>A clip: a name and a length in seconds, both set by the host (the art is missing).</summary>
    public class AnimationClip : Object {
        public float length { get; set; }
    }

    /// <summary>A clip added to an Animation under a name; it plays for length / speed seconds of scaled time.</summary>
    public sealed class AnimationState {
        internal bool playing;
        internal float startTime;

        internal AnimationState(AnimationClip clip, string name) {
            this.clip = clip;
            this.name = name;
        }

        public AnimationClip clip { get; private set; }

        public string name { get; set; }

        public float speed { get; set; } = 1f;

        public float length {
            get { return clip == null ? 0f : clip.length; }
        }

        internal bool IsPlaying {
            get { return playing && (Time.time - startTime) * speed < length; }
        }

        internal AnimationState Copy() {
            return new AnimationState(clip, name) { speed = speed };
        }
    }

    /// <summary>
    /// Legacy Animation: clips by name; Play starts one (stopping the others) and it counts as
    /// playing until its length has passed in scaled time.
    /// </summary>
    public class Animation : Behaviour {
        List<AnimationState> states = new List<AnimationState>();

        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip { get; set; }

        public AnimationState this[string name] {
            get { return states.Find(s => s.name == name); }
        }

        public void AddClip(AnimationClip clip, string newName) {
            if (clip == null) return;
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName));
        }

        public bool IsPlaying(string name) {
            AnimationState state = this[name];
            return state != null && state.IsPlaying;
        }

        /// <summary>Plays the default clip (added under its own name if it is not in the list).</summary>
        public bool Play() {
            if (clip == null) return false;
            AnimationState state = states.Find(s => s.clip == clip);
            if (state == null) {
                AddClip(clip, clip.name);
                state = this[clip.name];
            }
            return Start(state);
        }

        public bool Play(string animation) {
            return Start(this[animation]);
        }

        bool Start(AnimationState state) {
            if (state == null) return false;
            foreach (AnimationState s in states) {
                s.playing = false;
            }
            state.playing = true;
            state.startTime = Time.time;
            return true;
        }

        public void Stop() {
            foreach (AnimationState s in states) {
                s.playing = false;
            }
        }

        protected internal override void AfterClone() {
            base.AfterClone();
            states = states.ConvertAll(s => s.Copy());
        }
    }
}
