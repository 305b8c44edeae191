// Stand-in for the Unity engine's scripting API: only the members that the scripts, the example and
// the tests call. Objects live in the host's scene (Host.cs); nothing is rendered, simulated or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            // Copies only this object's tag, active flag, position and components, each component
            // as a shallow member copy with its lifecycle flags reset. The clone gets no children
            // and no parent, whereas Unity's Instantiate copies the whole hierarchy.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.activeSelf = original.activeSelf;
            copy.transform.position = original.transform.position;
            foreach (Component component in original.components)
            {
                copy.components.Add(component.CopyTo(copy));
            }
            Host.Refresh(copy);
            return copy;
        }

        /// <summary>
        /// Takes effect at once, removing the object and its children from the scene before this
        /// call returns, whereas Unity destroys objects at the end of the current frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            if (obj.transform.parent != null)
            {
                obj.transform.parent.children.Remove(obj.transform);
            }
            Host.Remove(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            activeSelf = true;
            transform = new Transform();
            transform.gameObject = this;
            Host.objects.Add(this);
        }

        public string tag { get; set; }
        public bool activeSelf { get; internal set; }
        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Deactivating sends no OnDisable here, unlike Unity: Host.Refresh only marks the
        /// behaviours as not live.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Refresh(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Host.Refresh(this);
            return component;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that was never defined gives an empty array here, unlike Unity, which throws.
            return Host.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour)
            {
                behaviour.awoken = behaviour.live = behaviour.started = false;
            }
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public void Invoke(string methodName, float time)
        {
            Host.Schedule(this, Time.time + time, 0, () => Host.Send(this, methodName));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Host.Step(this, routine);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                Host.Refresh(gameObject);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Light : Behaviour
    {
        public float intensity;
        public LightShadows shadows;
    }

    public enum LightShadows
    {
        None,
        Hard,
        Soft
    }

    public class Sprite : Object
    {
    }

    public class GUIStyle
    {
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public override string ToString()
        {
            return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    /// <summary>
    /// An affine matrix: the bottom row is always 0, 0, 0, 1.
    /// </summary>
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23;
        public static readonly Matrix4x4 identity = new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1 };

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Matrix4x4 m = new Matrix4x4();
            m.m00 = (1 - 2 * (q.y * q.y + q.z * q.z)) * s.x;
            m.m01 = 2 * (q.x * q.y - q.z * q.w) * s.y;
            m.m02 = 2 * (q.x * q.z + q.y * q.w) * s.z;
            m.m03 = pos.x;
            m.m10 = 2 * (q.x * q.y + q.z * q.w) * s.x;
            m.m11 = (1 - 2 * (q.x * q.x + q.z * q.z)) * s.y;
            m.m12 = 2 * (q.y * q.z - q.x * q.w) * s.z;
            m.m13 = pos.y;
            m.m20 = 2 * (q.x * q.z - q.y * q.w) * s.x;
            m.m21 = 2 * (q.y * q.z + q.x * q.w) * s.y;
            m.m22 = (1 - 2 * (q.x * q.x + q.y * q.y)) * s.z;
            m.m23 = pos.z;
            return m;
        }

        public Vector3 MultiplyPoint3x4(Vector3 p)
        {
            return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03,
                               m10 * p.x + m11 * p.y + m12 * p.z + m13,
                               m20 * p.x + m21 * p.y + m22 * p.z + m23);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    /// <summary>
    /// Saved values, kept in memory for the run; a missing key reads 0.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            values.TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here so that a screen size can be chosen; in Unity, Screen.width and
        /// Screen.height are read-only.
        /// </summary>
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 728;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class GUI
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        /// <summary>
        /// True when this frame's click falls inside the rect as the GUI matrix maps it onto the screen.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            if (Host.click == null)
            {
                return false;
            }
            Vector3 origin = matrix.MultiplyPoint3x4(new Vector3(position.x, position.y, 0));
            Vector3 across = matrix.MultiplyPoint3x4(new Vector3(position.x + position.width, position.y, 0)) - origin;
            Vector3 down = matrix.MultiplyPoint3x4(new Vector3(position.x, position.y + position.height, 0)) - origin;
            Vector3 point = Host.click.Value - origin;
            float area = across.x * down.y - across.y * down.x;
            float a = (point.x * down.y - point.y * down.x) / area;
            float b = (across.x * point.y - across.y * point.x) / area;
            return a >= 0 && a <= 1 && b >= 0 && b <= 1;
        }
    }
}
