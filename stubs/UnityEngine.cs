// Plain stand-in for the Unity engine, so that the game's scripts run here: the scene, its
// components and the frame step that the example drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The clone here is always active; Unity's Instantiate keeps the original's active
            // state, so an inactive prefab gives an inactive copy there.
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in original.components.Skip(1))
            {
                copy.Add((Component)component.MemberwiseClone());
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Removal happens at once and only for a GameObject; Unity delays destruction to the
            // end of the frame and, given a component, removes just that component, which here
            // does nothing.
            GameObject.scene.Remove(obj as GameObject);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            // Awake runs here even when the GameObject is inactive; Unity waits until the object
            // is first activated.
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.activeSelf && g.tag == tag);

        /// <summary>
        /// With no component having the method, nothing happens here; Unity's SendMessage by
        /// default logs an error when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToList())
            {
                Engine.Call(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => rotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
        public void Invoke(string methodName, float time) => StartCoroutine(Delayed(methodName, time));

        private IEnumerator Delayed(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log($"Звук: {clip?.name}");
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HeaderAttribute(string header) : Attribute { public readonly string header = header; }
    public class SerializeField : Attribute { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;

        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static T Min<T>(T a, T b) where T : INumber<T> => T.Min(a, b);
        public static T Max<T>(T a, T b) where T : INumber<T> => T.Max(a, b);
        public static T Clamp<T>(T value, T min, T max) where T : INumber<T> => T.Clamp(value, min, max);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // Both ends can come out.
        public static float Range(float min, float max) => min + random.Next() / (float)(int.MaxValue - 1) * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                return point.magnitude <= 1f ? point : insideUnitSphere;
            }
        }
    }

    // The engine's loop: the example and the tests step its frames.
    public static class Engine
    {
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds;
            Time.time += seconds;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                if (Alive(behaviour)) Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (Alive(behaviour)) Call(behaviour, "Update");
            }
            foreach (var due in routines.Where(r => r.due <= Time.time).ToList())
            {
                routines.Remove(due);
                if (Alive(due.owner)) Resume(due.owner, due.routine);
            }
        }

        public static void Reset()
        {
            GameObject.scene.Clear();
            routines.Clear();
            Time.time = 0f;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds delay ? delay.seconds : 0f;
                routines.Add((owner, routine, Time.time + wait));
            }
        }

        // Unity calls the scripts' private messages by name.
        internal static void Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);

        private static bool Alive(Component c) => c.gameObject.activeSelf && GameObject.scene.Contains(c.gameObject);
    }
}
