// Stand-in for the Unity engine (UnityEngine): Animator, AnimatorStateInfo, AvatarIKGoal, StateMachineBehaviour and ScriptableObject, kept plain for the game scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public enum AvatarIKGoal {
        LeftFoot = 0,
        RightFoot = 1,
        LeftHand = 2,
        RightHand = 3
    }

    /// <summary>A state of an Animator layer: its name and tag, as the host set them.</summary>
    public struct AnimatorStateInfo {
        readonly string stateName;
        readonly string stateTag;

        internal AnimatorStateInfo(string name, string tag) {
            stateName = name;
            stateTag = tag;
        }

        public bool IsName(string name) {
            return stateName != null && stateName == name;
        }

        public bool IsTag(string tag) {
            return stateTag != null && stateTag == tag;
        }
    }

    /// <summary>
    /// Keeps the parameters the scripts set (triggers stay set until ResetTrigger) and the IK goals
    /// and weights. There is no controller: the host says which state is current on a layer with
    /// SetState, and which one is next, while in transition, with SetNextState.
    /// </summary>
    public class Animator : Behaviour {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        HashSet<string> triggers = new HashSet<string>();
        Dictionary<int, AnimatorStateInfo> current = new Dictionary<int, AnimatorStateInfo>();
        Dictionary<int, AnimatorStateInfo> next = new Dictionary<int, AnimatorStateInfo>();
        Vector3[] ikPositions = new Vector3[4];
        Quaternion[] ikRotations = { Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity };
        float[] ikPositionWeights = new float[4];
        float[] ikRotationWeights = new float[4];

        public void SetTrigger(string name) {
            triggers.Add(name);
        }

        public void ResetTrigger(string name) {
            triggers.Remove(name);
        }

        /// <summary>Host side: whether the trigger was set and not reset since.</summary>
        public bool IsTriggerSet(string name) {
            return triggers.Contains(name);
        }

        public void SetBool(string name, bool value) {
            bools[name] = value;
        }

        /// <summary>A bool parameter, or whether a trigger of that name is set.</summary>
        public bool GetBool(string name) {
            bool value;
            if (bools.TryGetValue(name, out value)) return value;
            return triggers.Contains(name);
        }

        public void SetInteger(string name, int value) {
            ints[name] = value;
        }

        public int GetInteger(string name) {
            int value;
            return ints.TryGetValue(name, out value) ? value : 0;
        }

        public void SetFloat(string name, float value) {
            floats[name] = value;
        }

        public float GetFloat(string name) {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
            AnimatorStateInfo info;
            return current.TryGetValue(layerIndex, out info) ? info : default(AnimatorStateInfo);
        }

        /// <summary>The state being moved to while in transition, else an empty state.</summary>
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) {
            AnimatorStateInfo info;
            return next.TryGetValue(layerIndex, out info) ? info : default(AnimatorStateInfo);
        }

        public bool IsInTransition(int layerIndex) {
            return next.ContainsKey(layerIndex);
        }

        /// <summary>Host side: the current state of a layer; it ends a transition on that layer.</summary>
        public void SetState(string name, string tag, int layer = 0) {
            current[layer] = new AnimatorStateInfo(name, tag);
            next.Remove(layer);
        }

        /// <summary>Host side: a transition toward this state; IsInTransition is true until cleared.</summary>
        public void SetNextState(string name, string tag, int layer = 0) {
            next[layer] = new AnimatorStateInfo(name, tag);
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) {
            ikPositions[(int)goal] = goalPosition;
        }

        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) {
            ikRotations[(int)goal] = goalRotation;
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) {
            ikPositionWeights[(int)goal] = Math.Clamp(value, 0f, 1f);
        }

        public float GetIKPositionWeight(AvatarIKGoal goal) {
            return ikPositionWeights[(int)goal];
        }

        public void SetIKRotationWeight(AvatarIKGoal goal, float value) {
            ikRotationWeights[(int)goal] = Math.Clamp(value, 0f, 1f);
        }

        public float GetIKRotationWeight(AvatarIKGoal goal) {
            return ikRotationWeights[(int)goal];
        }

        protected internal override void AfterClone() {
            base.AfterClone();
            bools = new Dictionary<string, bool>(bools);
            ints = new Dictionary<string, int>(ints);
            floats = new Dictionary<string, float>(floats);
            triggers = new HashSet<string>(triggers);
            current = new Dictionary<int, AnimatorStateInfo>(current);
            next = new Dictionary<int, AnimatorStateInfo>(next);
            ikPositions = (Vector3[])ikPositions.Clone();
            ikRotations = (Quaternion[])ikRotations.Clone();
            ikPositionWeights = (float[])ikPositionWeights.Clone();
            ikRotationWeights = (float[])ikRotationWeights.Clone();
        }
    }

    /// <summary>An asset holding data or behaviour, made with CreateInstance.</summary>
    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type) {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    /// <summary>Callbacks of a state in an animator controller; the host calls them.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        }

        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) {
        }
    }
}
