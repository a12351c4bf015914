// Engine stand-in: the Animator's parameters and a small controller that the host declares.
// A state is entered when its named bool turns true or its trigger is set (a state with no name to
// wait on is the default, entered when the animator starts); it is left when its bool turns false,
// when another state is entered, or after its length (going on to `next`). Its behaviours get
// OnStateEnter, OnStateUpdate each frame and OnStateExit; its events are sent to the object's scripts.
// A state with a speed moves its object forward along the ground at that speed while it lasts (root motion).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        public string name;
        public float length;
        public bool IsName(string name) { return this.name == name; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>A method sent to the object's scripts so many seconds after its state is entered.</summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public object argument;
        public AnimationEvent(float time, string functionName, object argument = null)
        {
            this.time = time; this.functionName = functionName; this.argument = argument;
        }
    }

    public class AnimatorState
    {
        public string name;
        /// <summary>The bool or trigger that enters this state; null for the default state.</summary>
        public string when;
        /// <summary>Seconds until the state ends by itself; 0 keeps it until it is left.</summary>
        public float length;
        public string next;
        /// <summary>Root motion: metres a second forward along the ground.</summary>
        public float speed;
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        public AnimationEvent[] events = new AnimationEvent[0];

        public AnimatorState(string name, string when = null, float length = 0, string next = null)
        {
            this.name = name; this.when = when; this.length = length; this.next = next;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimatorState[] states;
        public RuntimeAnimatorController(params AnimatorState[] states) { this.states = states; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorUpdateMode updateMode;
        internal bool awake;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        HashSet<string> triggers = new HashSet<string>();
        AnimatorState current;
        float stateTime;
        int eventsFired;

        public string currentState { get { return current != null ? current.name : null; } }
        public IEnumerable<KeyValuePair<string, object>> parameterValues
        {
            get { return parameters.Concat(triggers.Select(t => new KeyValuePair<string, object>(t, "trigger"))).OrderBy(p => p.Key); }
        }

        internal override void OnCloned()
        {
            parameters = new Dictionary<string, object>(parameters);
            triggers = new HashSet<string>(triggers);
            current = null; awake = false;
        }

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info; }

        AnimatorState[] States { get { return runtimeAnimatorController != null ? runtimeAnimatorController.states : new AnimatorState[0]; } }
        AnimatorStateInfo Info { get { return new AnimatorStateInfo { name = currentState, length = current != null ? current.length : 0 }; } }
        bool Terminal { get { return current != null && current.when != null && current.length == 0 && !parameters.ContainsKey(current.when); } }

        /// <summary>Starts over in the default state, as when the animator is enabled.</summary>
        internal void Restart()
        {
            current = null;
            AnimatorState first = States.FirstOrDefault(s => s.when == null);
            if (first != null) Enter(first);
        }

        void Enter(AnimatorState state)
        {
            AnimatorState old = current;
            if (old != null) foreach (var b in old.behaviours) b.OnStateExit(this, Info, 0);
            current = state; stateTime = 0; eventsFired = 0;
            if (state != null) foreach (var b in state.behaviours) b.OnStateEnter(this, Info, 0);
        }

        internal void Tick()
        {
            if (current == null && !Terminal) Restart();
            AnimatorState entered = null;
            foreach (AnimatorState s in States)
            {
                if (s.when == null) continue;
                if (triggers.Contains(s.when)) { triggers.Remove(s.when); entered = s; break; }
                if (s != current && !Terminal && GetBool(s.when)) { entered = s; break; }
            }
            if (entered != null) Enter(entered);
            else if (current != null && current.when != null && parameters.ContainsKey(current.when) && !GetBool(current.when))
                Enter(States.FirstOrDefault(s => s.when == null));
            if (current == null) return;

            float dt = updateMode == AnimatorUpdateMode.UnscaledTime ? Engine.FrameTime : Engine.FrameTime * Time.timeScale;
            stateTime += dt;
            if (current.speed != 0)
            {
                Vector3 forward = transform.forward;
                forward.y = 0;
                transform.position += forward.normalized * (current.speed * dt);
            }
            AnimatorState here = current;
            while (eventsFired < here.events.Length && here.events.OrderBy(e => e.time).ElementAt(eventsFired).time <= stateTime + 1e-5f)
            {
                AnimationEvent e = here.events.OrderBy(x => x.time).ElementAt(eventsFired++);
                Engine.Send(gameObject, e.functionName, e.argument);
                if (current != here || !enabled || destroyed) return;
            }
            foreach (var b in here.behaviours) b.OnStateUpdate(this, Info, 0);
            if (current == here && here.length > 0 && stateTime >= here.length)
                Enter(here.next != null ? States.FirstOrDefault(s => s.name == here.next) : States.FirstOrDefault(s => s.when == null && s != here));
        }
    }
}
