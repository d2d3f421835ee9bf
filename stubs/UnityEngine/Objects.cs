// Stand-in for the Unity engine's objects: Object (Instantiate, Destroy), GameObject, Component,
// Behaviour, MonoBehaviour (Invoke, coroutines) and Transform (a position and a yaw under a parent).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// There is no == overload here, so a destroyed object still differs from null, unlike in
    /// Unity, where it compares equal to null.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the whole hierarchy; component fields that point inside the original point into
        /// the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original as GameObject ?? (original as Component).gameObject, null, map);
            foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object target && map.TryGetValue(target, out Object inside))
                            field.SetValue(component, inside);
            Engine.Activate(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // Unity names a copy with "(Clone)" appended; this one keeps the source's name, and
            // since the copy is never marked a prefab it joins the scene.
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localYaw = source.transform.localYaw;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
                copy.components.Add((Component)(map[component] = component.Clone()));
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>The object goes at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, prefab, destroyed;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;

        /// <summary>Prefabs are templates outside the scene: never active in it.</summary>
        public bool activeInHierarchy =>
            active && !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        /// <summary>Host's part: makes this a prefab, outside the scene.</summary>
        public void MakePrefab() => prefab = true;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Only switching on reaches the scripts: switching off calls no OnDisable on them,
            // which Unity would call.
            if (value) Engine.Activate(this);
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            Engine.Enable(component);
            return component;
        }

        public void SendMessage(string methodName)
        {
            if (!Engine.Send(this, methodName, null))
                Console.WriteLine($"SendMessage {methodName} has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        /// <summary>
        /// A shallow copy, so an array or list field stays shared with the original, whereas
        /// Unity's Instantiate gives the copy its own serialized arrays and lists.
        /// </summary>
        internal Component Clone() => (Component)MemberwiseClone();

        /// <summary>Called when the component becomes active in the scene.</summary>
        internal virtual void OnEnabled() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Calls the method after that many seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) =>
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, wait = time });

        public void CancelInvoke(string methodName) =>
            Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName && t.routine == null);

        /// <summary>Runs to the first yield now, then on from frame to frame.</summary>
        public void StartCoroutine(string methodName)
        {
            var timer = new Engine.Timer { owner = this, method = methodName, routine = (IEnumerator)Engine.Call(this, methodName, null) };
            if (timer.Resume())
                Engine.timers.Add(timer);
        }

        public void StopCoroutine(string methodName) =>
            Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName && t.routine != null);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    /// <summary>
    /// Position and yaw (the y Euler angle; the game turns only about y) relative to the parent.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        internal float localYaw;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        float Yaw => (((parentTransform == null ? 0 : parentTransform.Yaw) + localYaw) % 360 + 360) % 360;

        static Vector3 Rotate(Vector3 v, float yaw)
        {
            double radians = yaw * Math.PI / 180;
            float cos = (float)Math.Round(Math.Cos(radians), 6), sin = (float)Math.Round(Math.Sin(radians), 6);
            return new Vector3(v.x * cos + v.z * sin, v.y, v.z * cos - v.x * sin);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + Rotate(localPosition, parentTransform.Yaw);
            set => localPosition = parentTransform == null ? value : Rotate(value - parentTransform.position, -parentTransform.Yaw);
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, Yaw, 0);
            set => localYaw = value.y - (parentTransform == null ? 0 : parentTransform.Yaw);
        }

        public Vector3 right
        {
            get => Rotate(Vector3.right, Yaw);
            set => eulerAngles = new Vector3(0, (float)(Math.Atan2(-value.z, value.x) * 180 / Math.PI), 0);
        }

        /// <summary>Setting it keeps the world position and facing.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position, worldAngles = eulerAngles;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                eulerAngles = worldAngles;
            }
        }

        /// <summary>Moves along the local axes: a yaw of 180 mirrors the move.</summary>
        public void Translate(Vector3 translation) => position += Rotate(translation, Yaw);

        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = this; t != null; t = t.parentTransform)
                if (t.GetComponent<T>() is T found)
                    return found;
            return null;
        }
    }
}
