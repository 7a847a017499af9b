// Stand-in for the Unity engine, written from what src/ and host/ call: not the engine itself.
// This file: the frame loop, the live scene, game objects, components, transforms and coroutines.
// A physics step is 0.02 s of game time. A frame is that long too, unless FrameTime is set
// shorter: then a frame runs FixedUpdate only when a step is due, and always Update.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The player loop and the scene loader. Objects made while a scene is built wake together
    /// once the builder has set every field, as a deserialised scene does.
    /// </summary>
    public static class Engine
    {
        public const float FixedTime = 0.02f;
        public static float FrameTime = FixedTime;
        public static double time;
        static double fixedTime;
        internal static bool inFixedStep;
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static bool building;
        internal static int pendingScene = -1;
        public static int scenesLoaded;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The live objects, active or not, in the order they were made.
        /// </summary>
        public static List<GameObject> Objects => live.ToList();

        public static void LoadScene(int buildIndex)
        {
            foreach (GameObject go in live.ToList())
            {
                go.Kill();
            }
            routines.Clear();
            scenesLoaded++;
            building = true;
            SceneManagement.SceneManager.buildScenes[buildIndex]();
            building = false;
            foreach (GameObject go in live.Where(g => g.transform.parent == null).ToList())
            {
                Activate(go);
            }
        }

        /// <summary>
        /// Takes a hierarchy out of the scene: it becomes an asset that is never updated or found.
        /// </summary>
        public static void MakePrefab(GameObject root)
        {
            foreach (GameObject go in root.Tree(true))
            {
                go.isLive = false;
                live.Remove(go);
            }
        }

        public static void Frame()
        {
            time += FrameTime;
            foreach (Component c in Running())
            {
                if (!c.started && c.Runs)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
            for (inFixedStep = true; fixedTime + FixedTime <= time + 1e-6; fixedTime += FixedTime)
            {
                foreach (Component c in Running())
                {
                    if (c.Runs) Send(c, "FixedUpdate");
                }
            }
            inFixedStep = false;
            foreach (Component c in Running())
            {
                if (c.Runs) Send(c, "Update");
            }
            foreach (Routine r in routines.ToList())
            {
                if (routines.Contains(r) && time >= r.wake - 1e-6) r.Step();
            }
            Input.buttonDown = false;
            foreach (GameObject go in live.Where(g => g.destroyAt <= time + 1e-6).ToList())
            {
                go.Kill();
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        static List<Component> Running() => live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();

        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in root.Tree(false))
            {
                foreach (Component c in go.components.ToList())
                {
                    Wake(c);
                }
            }
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (!(c is Behaviour b) || b.enabled) Send(c, "OnEnable");
        }

        /// <summary>
        /// Calls an engine message such as Start or Update, public or private, declared on the
        /// component's class or a base class.
        /// </summary>
        internal static void Send(Component c, string message)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, message)] = m;
            }
            m?.Invoke(c, null);
        }

        internal static void StartRoutine(GameObject owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, it = routine };
            routines.Add(r);
            r.Step();
        }
    }

    internal class Routine
    {
        public GameObject owner;
        public IEnumerator it;
        public double wake;

        public void Step()
        {
            if (!owner.isLive || !owner.activeInHierarchy || !it.MoveNext())
            {
                Engine.routines.Remove(this);
                return;
            }
            wake = Engine.time + (it.Current is WaitForSeconds w ? w.seconds : 0.001);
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

    public class Object
    {
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Copy(original);
            copy.transform.SetParent(parent, false);
            return Place(copy);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return Place(copy);
        }

        static GameObject Place(GameObject copy)
        {
            if (!Engine.building && copy.activeInHierarchy) Engine.Activate(copy);
            return copy;
        }

        /// <summary>
        /// Copies the hierarchy with every component's fields; references into the original
        /// hierarchy are pointed at the copies.
        /// </summary>
        static GameObject Copy(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Clone(original, map);
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(from);
                        if (value is Object[] array)
                        {
                            Array copied = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                            for (int i = 0; i < array.Length; i++)
                            {
                                copied.SetValue(array[i] != null && map.TryGetValue(array[i], out object m) ? m : array[i], i);
                            }
                            value = copied;
                        }
                        else if (value != null && map.TryGetValue(value, out object mapped))
                        {
                            value = mapped;
                        }
                        f.SetValue(pair.Value, value);
                    }
                }
            }
            return root;
        }

        static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.activeSelf = original.activeSelf;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// The object goes at the end of the frame, or after t seconds of game time.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            GameObject go = (GameObject)obj;
            go.destroyAt = Math.Min(go.destroyAt, Engine.time + t);
        }

        public static T FindObjectOfType<T>()
        {
            return Engine.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool isLive = true;
        internal double destroyAt = double.MaxValue;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.live.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            if (!isLive || Engine.building) return;
            if (!value)
            {
                Engine.routines.RemoveAll(r => !r.owner.activeInHierarchy);
            }
            else if (activeInHierarchy)
            {
                Engine.Activate(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (isLive && !Engine.building && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => Tree(false).SelectMany(g => g.components).OfType<T>().ToArray();

        /// <summary>
        /// Calls the named method on every component of this object.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToList())
            {
                Engine.Send(c, methodName);
            }
        }

        public static GameObject Find(string name) => Engine.live.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeSelf) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToList())
            {
                foreach (GameObject go in child.gameObject.Tree(includeInactive)) yield return go;
            }
        }

        internal void Kill()
        {
            transform.parent?.children.Remove(transform);
            foreach (GameObject go in Tree(true).ToList())
            {
                go.isLive = false;
                Engine.live.Remove(go);
            }
            Engine.routines.RemoveAll(r => !r.owner.isLive);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal bool Runs => gameObject.isLive && gameObject.activeInHierarchy && (!(this is Behaviour b) || b.enabled);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(gameObject, routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
        }

        /// <summary>
        /// Stops that running instance only; a fresh enumerator of the same method stops nothing.
        /// </summary>
        public void StopCoroutine(IEnumerator routine)
        {
            Engine.routines.RemoveAll(r => r.it == routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * Quaternion.Euler(eulers);
            }
            else
            {
                rotation = Quaternion.Euler(eulers) * rotation;
            }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }
    }
}
