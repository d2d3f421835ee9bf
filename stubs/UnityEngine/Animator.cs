// Stand-in for the Unity engine's Animator: the clips that the host adds, each with a length and
// its animation events, played by name; events reach the object as messages when the clip's time
// passes them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
        readonly Dictionary<string, (float length, bool loop, (float time, string function)[] events)> clips =
            new Dictionary<string, (float, bool, (float, string)[])>();
        string first, state;
        float time;
        int plays;

        /// <summary>Host's part; the first clip added is the one an enabled object starts with.</summary>
        public void AddClip(string name, float length, bool loop, params (float time, string function)[] events)
        {
            clips[name] = (length, loop, events);
            first = first ?? name;
        }

        /// <summary>Goes to the state unless it plays already.</summary>
        public void Play(string stateName)
        {
            if (stateName != state) Play(stateName, 0, 0);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (!clips.TryGetValue(stateName, out var clip))
            {
                System.Console.WriteLine($"Animator.GotoState: State could not be found ({stateName})");
                return;
            }
            state = stateName;
            time = normalizedTime * clip.length;
            plays++;
        }

        internal override void OnEnabled()
        {
            if (first != null) Play(first, 0, 0);
        }

        internal void Step(float dt)
        {
            if (state == null || dt <= 0) return;
            var clip = clips[state];
            float from = time;
            int play = plays;
            time += dt;
            foreach ((float at, string function) in clip.events)
                if (from < at && at <= time)
                {
                    Engine.Send(gameObject, function, null);
                    if (plays != play) return;
                }
            if (clip.loop && time >= clip.length)
                time -= clip.length;
        }
    }
}
