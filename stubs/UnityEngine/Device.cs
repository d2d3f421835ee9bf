// Stand-in for the devices: Android's Java bridge (no Java here: each call is printed) and the
// speaker (AudioSource, AudioClip: what plays is printed).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>
        /// Unity's reads the Java static field; this reaches no Java, only printing the call and
        /// returning a new object named after it.
        /// </summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            Console.WriteLine($"[android] {className}.{fieldName}");
            return (T)new AndroidJavaObject(className + "." + fieldName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine($"[android] {className}.{methodName}({string.Join(", ", Array.ConvertAll(args, a => (a as AndroidJavaObject)?.className ?? a))})");
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[sound] " + clip.name + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip sound) => Console.WriteLine("[sound] " + sound.name);

        public void Stop()
        {
            if (isPlaying) Console.WriteLine("[sound] stop");
            isPlaying = false;
        }
    }
}
