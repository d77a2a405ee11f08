// Stand-in for the Unity engine: only the members that SoftSuite's scripts use.
// Unity itself is not rebuilt; Player.cs (the start) builds the scene and runs the frames.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return Player.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            // Only GameObjects are destroyed here: a component passed in fails the cast and
            // nothing happens, whereas Unity removes that component.
            Player.Destroy(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(RectTransform), false);
            Player.objects.Add(this);
        }

        public bool activeSelf { get { return active && !destroyed; } }
        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            active = value;
            Player.Show(name + (value ? " shown" : " hidden"));
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T), true);
        }

        // Prefabs are not rebuilt: a component the object lacks is added, as the prefab would hold it.
        internal Component GetComponent(Type type)
        {
            // Unity's GetComponent returns null when the object lacks the component.
            return components.Find(type.IsInstanceOfType) ?? AddComponent(type, true);
        }

        internal Component AddComponent(Type type, bool link)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour) Player.behaviours.Add((MonoBehaviour)component);
            if (link) Player.Link(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void StartCoroutine(string methodName, object value)
        {
            Player.StartCoroutine(this, (System.Collections.IEnumerator)Player.Method(this, methodName).Invoke(this, new[] { value }));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Player.StartCoroutine(this, Player.Repeat(this, Player.Method(this, methodName), time, repeatRate));
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; }

        public void SetParent(Transform parent)
        {
            this.parent = parent;
        }
    }

    public class RectTransform : Transform { }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Plays nothing; Unity queues the named animation after the ones already playing.
        /// </summary>
        public void PlayQueued(string animation) { }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static Color blue { get { return new Color(0, 0, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Application
    {
        public static string dataPath { get { return Directory.GetCurrentDirectory() + "/SoftSuite_Data"; } }

        public static void OpenURL(string url)
        {
            // Prints the address where Unity would open it.
            Player.Show(url);
        }

        public static void Quit()
        {
            Player.quit = true;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 s, where Unity gives the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return Player.frameTime; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Player.Show(message == null ? "Null" : message.ToString());
        }
    }
}
