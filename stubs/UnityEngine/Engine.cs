// Stand-in for Unity's player loop; not Unity API. A small driver for the host and the tests:
// register scene builders, make prefabs, start at a scene, run frames with a fixed step, press a
// key. It calls Awake, Start, Update, coroutines and Invoke as Unity does, and like Unity it logs
// an exception thrown by a script and goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame advances time by exactly this step times Time.timeScale, so 60 frames make
        /// one scaled second. Unity instead takes deltaTime from real frame time.
        /// </summary>
        public const float Step = 1f / 60f;

        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float time;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        private static readonly List<Pending> routines = new List<Pending>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string activeScene;
        internal static string sceneToLoad;
        private static int frame;

        public static bool HasQuit { get; internal set; }

        // Live objects of the scene (kept ones included), in the order they were made.
        public static IEnumerable<GameObject> SceneObjects
        {
            get { return objects.Where(o => o.InScene); }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // An object outside the scene: neither found, updated nor destroyed by a scene load.
        public static GameObject MakePrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.prefab = true;
            return prefab;
        }

        // Drops all that an earlier run left behind and builds the first scene.
        public static void Start(string firstScene)
        {
            objects.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            routines.Clear();
            keys.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            HasQuit = false;
            sceneToLoad = null;
            Load(firstScene);
        }

        // The key is down during the next frame.
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--) Frame();
        }

        /// <summary>
        /// Only Awake, Start and Update are called here, plus Invoke targets and coroutines. Unity
        /// also calls OnEnable, LateUpdate, FixedUpdate, OnDisable and OnDestroy, which this stub
        /// never calls.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = objects.Where(o => o.InScene)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && Live(behaviour))
                {
                    Awake(behaviour);
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Live(behaviour)) Call(behaviour, "Update");
            }
            foreach (Pending due in invokes.Where(p => p.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (!due.owner.destroyed) Call(due.owner, due.method);
            }
            foreach (Pending routine in routines.ToList())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (routine.frame < frame && routine.time <= Time.time) Advance(routine);
            }
            keys.Clear();
            foreach (GameObject gameObject in destroyQueue.ToList()) DestroyNow(gameObject);
            destroyQueue.Clear();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour behaviour in objects.Where(o => o.InScene).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                Call(behaviour, "OnApplicationQuit");
            }
            HasQuit = true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Advance(new Pending { owner = owner, routine = routine });
        }

        // Runs the routine to its next yield: null waits a frame, WaitForSeconds scaled time.
        private static void Advance(Pending routine)
        {
            routines.Remove(routine);
            try
            {
                if (!routine.routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return;
            }
            routine.frame = frame;
            // Any yielded value other than WaitForSeconds waits exactly one frame here. That
            // includes a nested IEnumerator or a WaitUntil, which Unity would run to its end or
            // test each frame.
            routine.time = routine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            routines.Add(routine);
        }

        private static bool Live(MonoBehaviour behaviour)
        {
            return behaviour.gameObject.InScene && behaviour.isActiveAndEnabled;
        }

        private static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken) return;
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        internal static void AwakeTree(GameObject gameObject)
        {
            if (!gameObject.InScene || !gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList()) Awake(behaviour);
            foreach (Transform child in gameObject.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        private static void Call(MonoBehaviour behaviour, string name)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = method;
            }
            try
            {
                // The return value is dropped. A Start written as an IEnumerator therefore never
                // runs its body, unlike Unity, which runs such a Start as a coroutine.
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        private static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Console.WriteLine("Scene '" + name + "' couldn't be loaded.");
                return;
            }
            foreach (GameObject root in objects.Where(o => o.InScene && o.transform.parent is null && !o.kept).ToList())
            {
                DestroyNow(root);
            }
            activeScene = name;
            build();
            foreach (GameObject root in objects.Where(o => o.InScene && o.transform.parent is null).ToList()) AwakeTree(root);
        }

        private static void DestroyNow(GameObject gameObject)
        {
            if (gameObject.destroyed) return;
            foreach (Transform child in gameObject.transform.children.ToList()) DestroyNow(child.gameObject);
            gameObject.destroyed = true;
            gameObject.transform.destroyed = true;
            foreach (Component component in gameObject.components) component.destroyed = true;
            gameObject.transform.SetParent(null);
            objects.Remove(gameObject);
        }

        // Instantiate: the object with its children and components as new instances. Field
        // initialisers run; public and [SerializeField] fields are copied, lists and arrays as
        // copies, and references into the original point to the copies.
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            AwakeTree(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(parent is null ? original.name + "(Clone)" : original.name);
            copy.tag = original.tag;
            copy.active = original.activeSelf;
            copy.transform.position = original.transform.position;
            ((RectTransform)copy.transform).anchoredPosition = ((RectTransform)original.transform).anchoredPosition;
            copy.transform.SetParent(parent);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                Component added = (Component)Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                map[component] = added;
            }
            foreach (Transform child in original.transform.children.ToList()) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        // Unlike Unity's Instantiate, which copies only serializable values, every
                        // public or [SerializeField] field is copied here whatever its type. A
                        // Dictionary or plain class object ends up shared with the original, and
                        // List or array items are shared too unless they are objects of the copied
                        // tree.
                        field.SetValue(to, MapValue(field.GetValue(from), map));
                    }
                }
            }
        }

        private static object MapValue(object value, Dictionary<object, object> map)
        {
            if (value is Object unityObject) return map.TryGetValue(unityObject, out object copy) ? copy : value;
            if (value is Array array)
            {
                Array copied = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) copied.SetValue(MapValue(array.GetValue(i), map), i);
                return copied;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copied = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copied.Add(MapValue(item, map));
                return copied;
            }
            return value;
        }
    }
}
