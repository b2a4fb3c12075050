// Stands in for Unity's Animator and ParticleSystem (records state names and parameters, and calls
// the events and switches the objects the host gave a state's clip).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A clip's event: time seconds after the state is played, functionName is called on the
    /// animator's object; or, when target is set, the clip switches that object on or off (active).
    /// </summary>
    public class AnimationEvent
    {
        public string state;
        public float time;
        public string functionName;
        public GameObject target;
        public bool active;
    }

    public class Animator : Behaviour
    {
        public string currentState { get; private set; }
        public float speed = 1f;
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private Dictionary<string, float> floats = new Dictionary<string, float>();

        public List<AnimationEvent> events = new List<AnimationEvent>();
        // Played whenever the animator starts running (its object active, itself enabled).
        public string defaultState = "";
        [System.NonSerialized] internal int plays;
        [System.NonSerialized] internal bool running;

        public void Play(string stateName) { Play(stateName, 0, 0); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
            plays++;
            foreach (AnimationEvent e in events)
                if (e.state == stateName) Host.animationEvents.Add((this, plays, e, Time.time + e.time));
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; bools.TryGetValue(name, out v); return v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
