// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events): not the engine, only the
// members the scripts call, with the lifecycle, scenes, prefabs, time, input and physics that they rely on.
// Engine is the part that host/ drives: scenes, frames, keys and the printed event lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Engine.Destroy(obj, t);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // A Component original is copied with its whole GameObject, and the copy's matching
            // component is returned, as in Unity. Any other original, such as a Material, throws
            // here, while Unity copies any Object.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Engine.Clone(source, out Dictionary<Object, Object> map);
            return (T)map[original];
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The copy is cast to GameObject, so a Component original throws here, while Unity's
            // overload returns the copied component.
            GameObject copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Created(this);
        }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Deactivating sends no OnDisable here, while Unity calls OnDisable on each enabled
        /// behaviour as the object leaves the active hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
            {
                Engine.Wake(this);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children)
                {
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
                }
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            Engine.SetSerializerDefaults(component);
            components.Add(component);
            if (Engine.objects.Contains(this) && Engine.loading == 0 && activeInHierarchy)
            {
                // Wake runs OnEnable again on every enabled behaviour of this object and its
                // children, not just the new one, while Unity calls Awake and OnEnable on the
                // added component alone.
                Engine.Wake(this);
            }
            return component;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no behaviour has does nothing here, while Unity's SendMessage by
            // default logs an error that the message had no receiver.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Call(behaviour, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            // Only an exact name matches here, while Unity's Find also follows a path of names
            // separated by slashes.
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.timers.Add(new Engine.Timer { target = this, method = methodName, due = Time.time + time, rate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.timers.Add(new Engine.Timer { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName = null)
        {
            Engine.timers.RemoveAll(t => t.target == this && (methodName == null || t.method == methodName));
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            // Only position and rotation are kept, and localScale is left unchanged, while Unity
            // also adjusts the scale so the object keeps its world size under a scaled parent.
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 scale = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(scale.x == 0 ? 0 : local.x / scale.x, scale.y == 0 ? 0 : local.y / scale.y, scale.z == 0 ? 0 : local.z / scale.z);
        }

        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }

        public Transform FindChild(string childName)
        {
            return children.FirstOrDefault(c => c.name == childName);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

        public override string ToString()
        {
            return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }

        /// <summary>
        /// Rotates z degrees around z, then x around x, then y around y, as the engine does.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        static Quaternion Axis(Vector3 axis, float degrees)
        {
            float half = degrees * Mathf.Deg2Rad / 2;
            Vector3 v = axis * (float)Math.Sin(half);
            return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
        }

        public Vector3 eulerAngles
        {
            get
            {
                double sinX = Math.Clamp(2 * (w * x - y * z), -1, 1);
                double ex = Math.Asin(sinX);
                double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        static float Degrees(double radians)
        {
            float d = (float)(radians * 180 / Math.PI) % 360;
            return d < 0 ? d + 360 : d;
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        /// <summary>
        /// Faces forward with no roll.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            if (f.magnitude == 0)
            {
                return identity;
            }
            return Euler((float)(-Math.Asin(f.y) * 180 / Math.PI), (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI), 0);
        }

        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w), 1);
            return (float)(Math.Acos(dot) * 2 * 180 / Math.PI);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            float wa = 1 - t, wb = t;
            if (dot < 0.9995f)
            {
                double theta = Math.Acos(dot), sin = Math.Sin(theta);
                wa = (float)(Math.Sin((1 - t) * theta) / sin);
                wb = (float)(Math.Sin(t * theta) / sin);
            }
            var q = new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            // A negative maxDegreesDelta clamps to a t of 0 in Slerp and returns from, while Unity
            // rotates away from to until it faces the opposite way.
            return angle == 0 ? to : Slerp(from, to, Math.Min(1, maxDegreesDelta / angle));
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public static Color white { get { return new Color(1, 1, 1); } }

        public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString()
        {
            return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);

        public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
        public static float Clamp01(float value) { return Clamp(value, 0, 1); }
        public static float Abs(float value) { return Math.Abs(value); }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }
    }

    public static class Random
    {
        /// <summary>
        /// The generator is seeded with 1 and reseeded by Engine.Reset, so every run draws the same
        /// numbers, while Unity seeds its generator differently each run.
        /// </summary>
        internal static System.Random generator = new System.Random(1);

        public static int Range(int min, int max) { return generator.Next(min, max); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None, C, V, UpArrow, DownArrow, LeftArrow, RightArrow, Space, Escape
    }

    public static class Input
    {
        internal static KeyCode held;
        internal static bool firstFrame;

        /// <summary>
        /// Only the single key in held counts as down, so two keys are never held together here,
        /// unlike Unity.
        /// </summary>
        public static bool GetKey(KeyCode key) { return key != KeyCode.None && key == held; }
        public static bool GetKeyDown(KeyCode key) { return GetKey(key) && firstFrame; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept only in memory and cleared by Engine.Reset, while Unity saves them on
        /// disk so they last between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) ? (float)v : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print("log " + message);
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";

        public static void LoadLevel(string name)
        {
            Engine.pendingScene = name;
        }

        public static void Quit()
        {
            Engine.Print("quit");
            Engine.quit = true;
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.LoadPrefab(path);
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// Casts against the active BoxColliders on the layers of layerMask; hit is the nearest.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = maxDistance };
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                Transform t = box.transform;
                Vector3 o = t.InverseTransformPoint(origin) - box.center;
                Vector3 d = t.InverseTransformPoint(origin + direction.normalized) - box.center - o;
                float near = 0, far = hit.distance;
                float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(ds[i]) < 1e-7f)
                    {
                        far = Math.Abs(os[i]) > half[i] ? -1 : far;
                        continue;
                    }
                    float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                // A ray that starts inside a box hits it at distance 0 here, since near starts at
                // 0, while Unity's Raycast does not detect a collider that contains the ray's
                // origin.
                if (near <= far && near < hit.distance)
                {
                    hit = new RaycastHit { point = origin + direction.normalized * near, distance = near, collider = box };
                }
            }
            return hit.collider != null;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string state = "";

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            // The state changes at once with no blend over transitionDuration, which Unity's
            // CrossFade uses to fade between states.
            state = stateName;
        }
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// The engine's own side: the scene in play, its frames, the scenes and prefabs the host registers, and
    /// the lines it prints.
    /// </summary>
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float rate;
        }

        public const float FrameTime = 1f / 60;
        public static TextWriter Out = Console.Out;
        public static bool quit;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static string pendingScene;
        internal static int loading;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static readonly HashSet<(BoxCollider trigger, Collider other)> touching = new HashSet<(BoxCollider, Collider)>();
        static bool buildingPrefab;

        public static void Print(string line)
        {
            Out.WriteLine(line);
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabBuilders[path] = build;
        }

        /// <summary>
        /// Forgets the scene, the saved settings, time and input, as a new start of the game.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList())
            {
                DestroyNow(root);
            }
            timers.Clear();
            touching.Clear();
            destroyQueue.Clear();
            prefabs.Clear();
            PlayerPrefs.values.Clear();
            Random.generator = new System.Random(1);
            Time.timeScale = 1;
            Time.time = 0;
            Input.held = KeyCode.None;
            Application.loadedLevelName = "";
            pendingScene = null;
            quit = false;
        }

        internal static void Created(GameObject obj)
        {
            if (!buildingPrefab)
            {
                objects.Add(obj);
            }
        }

        internal static Object LoadPrefab(string path)
        {
            if (!prefabs.TryGetValue(path, out GameObject prefab) && prefabBuilders.TryGetValue(path, out Func<GameObject> build))
            {
                bool outer = buildingPrefab;
                buildingPrefab = true;
                try
                {
                    prefabs[path] = prefab = build();
                }
                finally
                {
                    buildingPrefab = outer;
                }
            }
            return prefab;
        }

        /// <summary>
        /// Public array, List and string fields start empty, as the engine's serializer leaves them.
        /// </summary>
        internal static void SetSerializerDefaults(Component component)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                if (field.GetValue(component) != null || field.IsInitOnly)
                {
                    continue;
                }
                if (type.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type == typeof(string))
                {
                    field.SetValue(component, "");
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(component, Activator.CreateInstance(type));
                }
            }
        }

        /// <summary>
        /// Awake once, then OnEnable, for every behaviour of obj's active hierarchy.
        /// </summary>
        internal static void Wake(GameObject obj)
        {
            if (loading > 0 || !objects.Contains(obj) || !obj.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.enabled)
                {
                    Call(behaviour, "OnEnable");
                }
            }
            foreach (Transform child in obj.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        /// <summary>
        /// Copies source's hierarchy; references inside it are pointed at the copy, lists and arrays copied.
        /// </summary>
        internal static GameObject Clone(GameObject source, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
            loading++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                {
                    for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                    {
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                        {
                            field.SetValue(component, MapValue(field.GetValue(component), map));
                        }
                    }
                }
            }
            finally
            {
                loading--;
            }
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer, activeSelf = source.activeSelf };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                // The shallow copy carries every field with its current value, private and
                // non-serialized ones too, while Unity's Instantiate copies only serialized
                // fields.
                var clone = (Component)component.ShallowCopy();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                }
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(MapValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(MapValue(item, map));
                }
                return copy;
            }
            return value;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!(obj is null))
            {
                destroyQueue.Add((obj, Time.time + delay));
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component component in gameObject.components.ToList())
                {
                    DestroyNow(component);
                }
                gameObject.transform.SetParent(null, false);
                objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                // No OnDisable comes before OnDestroy here, while Unity first calls OnDisable on
                // an enabled behaviour of an active object.
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    Call(behaviour, "OnDestroy");
                }
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Calls methodName on target, private ones too; a value goes to a method that takes one, else to one
        /// that takes none. An exception is printed as the engine logs it, and play goes on.
        /// </summary>
        internal static void Call(MonoBehaviour target, string methodName, object value = null)
        {
            MethodInfo method = Method(target.GetType(), methodName, true);
            if (method == null || value == null && method.GetParameters().Length == 1)
            {
                method = Method(target.GetType(), methodName, false);
            }
            if (method != null)
            {
                // A method that returns IEnumerator, such as a coroutine Start, only has its
                // iterator created here, so none of its body runs, while Unity runs it as a
                // coroutine.
                Run(() => method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null));
            }
        }

        static MethodInfo Method(Type type, string name, bool withValue)
        {
            if (!methods.TryGetValue((type, name, withValue), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withValue ? 1 : 0));
                }
                methods[(type, name, withValue)] = method;
            }
            return method;
        }

        public static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Print("error " + inner.GetType().Name + ": " + inner.Message + " " + inner.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
            }
        }

        static IEnumerable<MonoBehaviour> ActiveBehaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        static bool Alive(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void StartPending()
        {
            foreach (MonoBehaviour behaviour in ActiveBehaviours().Where(b => !b.started))
            {
                if (Alive(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        /// <summary>
        /// One frame: Start where due, Update, bodies moved, Invokes, tweens, then the end of the frame.
        /// </summary>
        public static void Frame()
        {
            Time.unscaledDeltaTime = FrameTime;
            // Every frame lasts exactly FrameTime scaled by timeScale: with timeScale 0.5,
            // deltaTime is 1/120 and Time.time grows by that. Unity measures each frame's real
            // length.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            StartPending();
            // Only Start and Update are called each frame here, while Unity also calls FixedUpdate
            // and LateUpdate.
            foreach (MonoBehaviour behaviour in ActiveBehaviours().Where(b => b.started))
            {
                if (Alive(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                // Bodies move by velocity alone after Update, with no gravity, collisions or fixed
                // step, while Unity simulates them in its physics step.
                body.transform.position += body.velocity * Time.deltaTime;
            }
            Triggers();
            foreach (Timer timer in timers.Where(t => t.due <= Time.time).ToList())
            {
                if (timer.rate < 0)
                {
                    timers.Remove(timer);
                }
                timer.due += Math.Max(timer.rate, FrameTime);
                if (!timer.target.destroyed && timer.target.gameObject.activeInHierarchy)
                {
                    Call(timer.target, timer.method);
                }
            }
            Run(() => DG.Tweening.DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime));
            Input.firstFrame = false;
            EndOfFrame();
        }

        /// <summary>
        /// OnTriggerEnter or OnTriggerExit to a trigger's behaviours when the centre of another active collider comes
        /// into its box or leaves it; one deactivated or destroyed inside sends no exit, as in the engine.
        /// </summary>
        static void Triggers()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            foreach (BoxCollider trigger in colliders.OfType<BoxCollider>().Where(b => b.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => c.gameObject != trigger.gameObject))
                {
                    Vector3 p = trigger.transform.InverseTransformPoint(other.transform.position) - trigger.center;
                    bool inside = Math.Abs(p.x) <= trigger.size.x / 2 && Math.Abs(p.y) <= trigger.size.y / 2 && Math.Abs(p.z) <= trigger.size.z / 2;
                    if (inside ? touching.Add((trigger, other)) : touching.Remove((trigger, other)))
                    {
                        // Only the trigger's own behaviours get the message, and no Rigidbody is
                        // needed. Unity also sends it to the other collider's object, and only
                        // when one of the two has a Rigidbody.
                        foreach (MonoBehaviour behaviour in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                        {
                            Call(behaviour, inside ? "OnTriggerEnter" : "OnTriggerExit", other);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destroys what is due, then loads the scene that LoadLevel asked for; its Start runs before it is seen.
        /// </summary>
        public static void EndOfFrame()
        {
            foreach (var entry in destroyQueue.Where(d => d.due <= Time.time).ToList())
            {
                destroyQueue.Remove(entry);
                if (!entry.obj.destroyed)
                {
                    DestroyNow(entry.obj);
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList())
                {
                    DestroyNow(root);
                }
                timers.Clear();
                Application.loadedLevelName = name;
                Print("scene " + name);
                loading++;
                try
                {
                    // A name that was never registered still clears the old scene and sets
                    // loadedLevelName, leaving an empty scene, while Unity logs an error and keeps
                    // the current scene.
                    Run(() => scenes.GetValueOrDefault(name)?.Invoke());
                }
                finally
                {
                    loading--;
                }
                foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList())
                {
                    Wake(root);
                }
                StartPending();
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Toggle : Behaviour
    {
        public bool isOn = true;
    }

    public class Button : Behaviour
    {
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1;

        /// <summary>
        /// This does nothing here, while Unity resizes the Image's RectTransform to the sprite's
        /// pixel size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }
}
