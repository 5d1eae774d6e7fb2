// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour, Invoke and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public override string name {
            get { return gameObject != null ? gameObject.name : base.name; }
            set { if (gameObject != null) gameObject.name = value; else base.name = value; }
        }

        public string tag {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        /// <summary>Called right after the component is attached, before Awake.</summary>
        protected internal virtual void OnAdded() {
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component {
        bool isEnabled = true;

        public bool enabled {
            get { return isEnabled; }
            set {
                if (isEnabled == value) return;
                isEnabled = value;
                Host.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled {
            get { return isEnabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken;
        internal bool started;
        internal bool onEnableCalled;
        internal List<InvokeCall> invokes = new List<InvokeCall>();
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal class InvokeCall {
            public string method;
            public float due;
            public float repeat;
        }

        public void Invoke(string methodName, float time) {
            invokes.Add(new InvokeCall { method = methodName, due = Time.time + time, repeat = -1f });
        }

        public void CancelInvoke() {
            invokes.Clear();
        }

        public void CancelInvoke(string methodName) {
            invokes.RemoveAll(i => i.method == methodName);
        }

        public bool IsInvoking(string methodName) {
            return invokes.Exists(i => i.method == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine) {
            var co = new Coroutine(this, routine);
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopAllCoroutines() {
            foreach (Coroutine co in coroutines) {
                co.done = true;
            }
            coroutines.Clear();
        }

        protected internal override void AfterClone() {
            awoken = started = onEnableCalled = false;
            invokes = new List<InvokeCall>();
            coroutines = new List<Coroutine>();
        }
    }

    public class YieldInstruction {
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    /// <summary>A running coroutine: a stack of enumerators, resumed once a frame after Update.</summary>
    public sealed class Coroutine : YieldInstruction {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly IEnumerator first;
        object waitingFor;
        float resumeAt;
        internal int lastFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            first = routine;
            stack.Push(routine);
        }

        /// <summary>Runs the coroutine up to its next yield, unless what it waits for isn't over.</summary>
        internal void Step() {
            lastFrame = Time.frameCount;
            while (!done) {
                if (waitingFor is WaitForSeconds && Time.time < resumeAt) return;
                if (waitingFor is Coroutine inner && !inner.done) return;
                if (waitingFor is AsyncOperation op && !op.isDone) return;
                waitingFor = null;
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) {
                    stack.Pop();
                    if (stack.Count == 0) {
                        done = true;
                        owner.coroutines.Remove(this);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = current;
                if (current is WaitForSeconds wait) {
                    resumeAt = Time.time + wait.seconds;
                    // A WaitForSeconds of zero or less resumes at once within this same step here,
                    // while Unity waits at least one frame.
                    continue;
                }
                if (current is Coroutine || current is AsyncOperation) {
                    continue;
                }
                return;
            }
        }
    }
}
