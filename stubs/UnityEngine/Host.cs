// Stand-in for the Unity engine (not Unity): what the host program calls to build scenes and run
// frames, and the engine's own bookkeeping (lifecycle messages, coroutines, destroys, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal const int Persistent = -1, PrefabHome = -2;

        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static int activeScene = -1, pendingScene = -1, ActiveSceneId;
        private static bool _loading;
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static List<KeyValuePair<MonoBehaviour, IEnumerator>> _nextFrame = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        private static List<KeyValuePair<MonoBehaviour, IEnumerator>> _endOfFrame = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();

        public static bool QuitRequested { get; internal set; }

        /// <summary>Forgets every object and scene, as a new run of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject go in all.ToList())
                MarkDestroyed(go);
            scenes.Clear();
            _destroyQueue.Clear();
            _nextFrame.Clear();
            _endOfFrame.Clear();
            keys.Clear();
            activeScene = pendingScene = -1;
            QuitRequested = false;
        }

        /// <summary>Registers a scene under the next build index, as the build settings list it.</summary>
        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>Loads a scene at once: builds it, then wakes its active objects.</summary>
        public static void Open(int buildIndex)
        {
            foreach (GameObject go in all.Where(g => g.transform.parent == null && g.home == ActiveSceneId).ToList())
                MarkDestroyed(go);
            ActiveSceneId++;
            activeScene = buildIndex;
            _loading = true;
            scenes[buildIndex].Value();
            _loading = false;
            foreach (GameObject go in LiveRoots())
                Awaken(go);
            StartPending();
        }

        /// <summary>Start, once, to each awake and enabled component, before its first Update.</summary>
        private static void StartPending()
        {
            List<MonoBehaviour> waiting;
            while ((waiting = Behaviours().Where(b => b.awoken && !b.started && b.enabled).ToList()).Count > 0)
                foreach (MonoBehaviour behaviour in waiting)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
        }

        /// <summary>Keeps an object out of the running scene, as a prefab asset.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            go.transform.SetParent(null, false);
            go.home = PrefabHome;
            return obj;
        }

        /// <summary>Adds a listener saved with the scene: target's method, called by name.</summary>
        public static void Persist(UnityEvent unityEvent, Object target, string methodName)
        {
            var calls = (List<PersistentCall>)typeof(UnityEvent).GetField("m_PersistentCalls", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(unityEvent);
            calls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        /// <summary>One frame: Start, Update, coroutines, layout, then destroys and scene loads.</summary>
        public static void Frame(float deltaTime, params KeyCode[] pressed)
        {
            Time.deltaTime = deltaTime;
            keys = new HashSet<KeyCode>(pressed);
            // Coroutines that waited for this frame; those that yield during it wait for the next.
            var due = _nextFrame;
            _nextFrame = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
            StartPending();
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started && behaviour.isActiveAndEnabled)
                    Send(behaviour, "Update");
            Resume(due);
            foreach (HorizontalOrVerticalLayoutGroup group in Behaviours().OfType<HorizontalOrVerticalLayoutGroup>().Where(g => g.enabled))
                group.Layout(group is VerticalLayoutGroup ? new Vector3(0, -1, 0) : new Vector3(1, 0, 0));
            var ending = _endOfFrame;
            _endOfFrame = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
            Resume(ending);
            foreach (Object obj in _destroyQueue.ToList())
                MarkDestroyed(obj);
            _destroyQueue.Clear();
            keys.Clear();
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                Open(scene);
            }
        }

        /// <summary>The live root objects: in the running scene or kept across loads, not prefabs.</summary>
        public static IEnumerable<GameObject> LiveRoots()
        {
            return all.Where(g => g.transform.parent == null && LiveHome(g.home)).ToList();
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return LiveRoots().SelectMany(Descendants);
        }

        private static IEnumerable<GameObject> Descendants(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Descendants(c.gameObject)));
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        private static bool IsLive(GameObject go)
        {
            return !go.destroyed && LiveHome(go.transform.Root.gameObject.home);
        }

        private static bool LiveHome(int home)
        {
            return home == ActiveSceneId || home == Persistent;
        }

        /// <summary>Sends Awake once to each component of the object's active hierarchy, when live.</summary>
        internal static void Awaken(GameObject go)
        {
            if (_loading || !IsLive(go) || !go.activeInHierarchy)
                return;
            foreach (GameObject each in Descendants(go).Where(g => g.activeInHierarchy).ToList())
                foreach (MonoBehaviour behaviour in each.components.OfType<MonoBehaviour>().ToList())
                    if (!behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Send(behaviour, "Awake");
                    }
        }

        private static void Send(MonoBehaviour behaviour, string message)
        {
            // As in Unity, an exception in a script's message is written to the console and the frame goes on.
            try
            {
                if (!behaviour.destroyed)
                    FindMethod(behaviour.GetType(), message)?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>A parameterless method of the type or of a base type, public or not.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                    return method;
            }
            return null;
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || !routine.MoveNext())
                return;
            var entry = new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine);
            (routine.Current is WaitForEndOfFrame ? _endOfFrame : _nextFrame).Add(entry);
        }

        private static void Resume(List<KeyValuePair<MonoBehaviour, IEnumerator>> due)
        {
            foreach (var entry in due)
                Step(entry.Key, entry.Value);
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !_destroyQueue.Contains(obj))
                _destroyQueue.Add(obj);
        }

        private static void MarkDestroyed(Object obj)
        {
            if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = (GameObject)obj;
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            foreach (GameObject each in Descendants(go).ToList())
            {
                each.destroyed = true;
                each.components.ForEach(c => c.destroyed = true);
                all.Remove(each);
            }
        }

        // ------------------------------------------------------------------ serialization

        private static bool Serialized(FieldInfo field)
        {
            return !field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField)));
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return field;
        }

        private static object New(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>As Unity's serializer: a serialized [Serializable] class field holds an instance,
        /// a serialized array an empty array.</summary>
        internal static void FillSerializable(object target)
        {
            foreach (FieldInfo field in Fields(target.GetType()).Where(f => Serialized(f) && f.GetValue(target) == null))
            {
                Type type = field.FieldType;
                if (type.IsArray)
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type != typeof(string))
                {
                    object value = New(type);
                    FillSerializable(value);
                    field.SetValue(target, value);
                }
            }
        }

        // ------------------------------------------------------------------ instantiate

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map, null);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                foreach (FieldInfo field in Fields(pair.Key.GetType()).Where(f => !f.IsNotSerialized))
                    field.SetValue(pair.Value, Copy(field.GetValue(pair.Key), map));
            Awaken(copy);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            bool loading = _loading;
            _loading = true;
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            if (!source.activeSelf)
                copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            if (parent != null)
                copy.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map, copy.transform);
            _loading = loading;
            return copy;
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        arrayCopy.SetValue(Copy(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        listCopy.Add(Copy(item, map));
                    return listCopy;
            }
            Type type = value.GetType();
            if (!type.IsClass || type == typeof(string) || !type.IsSerializable || value is Delegate)
                return value;
            object copy = New(type);
            foreach (FieldInfo field in Fields(type).Where(f => !f.IsNotSerialized))
                field.SetValue(copy, Copy(field.GetValue(value), map));
            return copy;
        }

        // ------------------------------------------------------------------ what the host reads

        /// <summary>The clips that an AudioSource played and the triggers that an Animator got.</summary>
        public static IReadOnlyList<AudioClip> Played(AudioSource source) { return source.played; }
        public static IReadOnlyList<string> Triggers(Animator animator) { return animator.triggers; }
    }
}
