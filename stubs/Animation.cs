// Stands in for Unity's Animator and ParticleSystem (records state names and parameters, and calls
// the events the host gave a state's clip).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A clip's event: time seconds after the state is played, functionName is called on the
    /// animator's object.
    /// </summary>
    public class AnimationEvent
    {
        public string state;
        public float time;
        public string functionName;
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
                if (e.state == stateName) Host.animationEvents.Add((this, plays, e.functionName, Time.time + e.time));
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
