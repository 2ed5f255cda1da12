// Stand-in for the Unity engine, which cannot run here: the frame loop, time, input, resources,
// scenes, sound and text, with only the members that the game's scripts call, and Host for the
// host's part (play/) to register scenes and prefabs, set a frame's input and step a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// What the host program does: holds the scene, loads scenes, steps frames.
    /// </summary>
    public static class Host {
        internal class Call {
            internal MonoBehaviour target;
            internal string method;
            internal float time, repeat;
        }

        /// <summary>
        /// The live objects of the scene, children included; prefab templates are not here.
        /// </summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        public static bool quit;
        internal static List<Object> doomed = new List<Object>();
        internal static List<Call> invokes = new List<Call>();
        internal static int frame;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static HashSet<long> touching = new HashSet<long>();

        public static void AddScene(string name, Action build) {
            scenes[name] = build;
        }

        /// <summary>
        /// Takes the object out of the scene as a template for Resources.Load and Instantiate.
        /// </summary>
        public static void AddPrefab(string path, GameObject template) {
            prefabs[path] = template;
            Leave(template);
        }

        /// <summary>
        /// Starts afresh, as the program does: time 0, nothing kept, then the first scene.
        /// </summary>
        public static void Begin(string firstScene) {
            objects.ForEach(go => go.kept = false);
            frame = 0;
            quit = false;
            invokes.Clear();
            Physics.ignored.Clear();
            SetInput(0, null);
            Load(firstScene);
        }

        /// <summary>
        /// Holds the Horizontal axis and the keys until the next call; a click lasts one frame.
        /// </summary>
        public static void SetInput(float horizontal, Vector3? click, params KeyCode[] keys) {
            Input.horizontal = horizontal;
            Input.click = click.HasValue;
            Input.mouse = click ?? Input.mouse;
            Input.held = new HashSet<KeyCode>(keys);
        }

        /// <summary>
        /// One frame: Start, Update, invokes due, then the rigidbodies fall and triggers are entered.
        /// Destroyed objects leave after the scripts and again after the physics.
        /// </summary>
        public static void Step() {
            List<MonoBehaviour> scripts = Live<MonoBehaviour>();
            foreach (MonoBehaviour s in scripts.Where(s => s.enabled && !s.started)) {
                s.started = true;
                s.Send("Start");
            }
            foreach (MonoBehaviour s in scripts.Where(s => s.enabled && s.started)) {
                s.Send("Update");
            }
            foreach (Call call in invokes.Where(c => c.time <= Time.time).OrderBy(c => c.time).ToList()) {
                if (invokes.Remove(call) && call.target.gameObject.live) {
                    if (call.repeat >= 0) {
                        call.time += call.repeat;
                        invokes.Add(call);
                    }
                    call.target.Send(call.method);
                }
            }
            Flush();
            Live<Rigidbody>().ForEach(body => body.Fall());
            List<Collider> colliders = Live<Collider>();
            HashSet<long> now = new HashSet<long>();
            List<Collider[]> entered = new List<Collider[]>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider a = colliders[i], b = colliders[j];
                    long pair = Physics.Pair(a, b);
                    if (a.gameObject != b.gameObject && Physics.Overlap(a, b) && now.Add(pair) && !touching.Contains(pair)
                        && (a.isTrigger || b.isTrigger) && !Physics.ignored.Contains(pair)) {
                        entered.Add(new[] { a, b });
                    }
                }
            }
            touching = now;
            foreach (Collider[] pair in entered) {
                Enter(pair[0], pair[1]);
                Enter(pair[1], pair[0]);
            }
            Flush();
            frame++;
            Input.before = Input.held;
            Input.click = false;
        }

        static void Enter(Collider collider, Collider other) {
            foreach (MonoBehaviour script in collider.gameObject.components.OfType<MonoBehaviour>().ToList()) {
                script.Send("OnTriggerEnter", other);
            }
        }

        internal static void Load(string name) {
            objects.Where(go => !go.kept).ToList().ForEach(Leave);
            scene = name;
            scenes[name]();
        }

        internal static List<T> Live<T>() where T : Component {
            return objects.SelectMany(go => go.components.OfType<T>()).ToList();
        }

        internal static IEnumerable<GameObject> Tree(GameObject go) {
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(child => Tree(child.gameObject)));
        }

        static void Leave(GameObject go) {
            foreach (GameObject g in Tree(go)) {
                g.live = false;
                objects.Remove(g);
            }
        }

        static void Flush() {
            foreach (Object o in doomed) {
                GameObject go = o as GameObject;
                if (go != null) {
                    Leave(go);
                    go.transform.parent = null;
                } else {
                    ((Component) o).gameObject.components.Remove((Component) o);
                }
            }
            doomed.Clear();
        }

        /// <summary>
        /// Copies the tree; public fields that point inside it point at the copy's parts.
        /// </summary>
        internal static GameObject Clone(GameObject original) {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, null, copies);
            List<KeyValuePair<Object, Object>> made = copies.Where(pair => pair.Value is Component && !(pair.Value is Transform)).ToList();
            foreach (KeyValuePair<Object, Object> pair in made) {
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                    object value = field.GetValue(pair.Key);
                    Object copy;
                    field.SetValue(pair.Value, value is Object && copies.TryGetValue((Object) value, out copy) ? copy : value);
                }
            }
            foreach (MonoBehaviour script in made.Select(pair => pair.Value).OfType<MonoBehaviour>()) {
                script.Send("Awake");
            }
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies) {
            GameObject go = new GameObject();
            go.name = original.name;
            go.tag = original.tag;
            go.transform.parent = parent;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            go.transform.localScale = original.transform.localScale;
            copies[original] = go;
            copies[original.transform] = go.transform;
            foreach (Component c in original.components.Where(c => !(c is Transform))) {
                copies[c] = go.Attach((Component) Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in original.transform.children) {
                Copy(child.gameObject, go.transform, copies);
            }
            return go;
        }
    }

    /// <summary>
    /// One fixed step of 1/60 s a frame; time runs on across scenes.
    /// </summary>
    public static class Time {
        public static float deltaTime { get { return 1 / 60f; } }
        public static float time { get { return Host.frame / 60f; } }
    }

    public enum KeyCode { None, Space, LeftControl, RightApple }

    /// <summary>
    /// Set by the host for each frame.
    /// </summary>
    public static class Input {
        internal static float horizontal;
        internal static bool click;
        internal static Vector3 mouse;
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return mouse; } }

        public static float GetAxis(string axisName) {
            return axisName == "Horizontal" ? horizontal : 0;
        }

        public static float GetAxisRaw(string axisName) {
            return GetAxis(axisName);
        }

        public static bool GetKey(KeyCode key) {
            return held.Contains(key);
        }

        /// <summary>
        /// Only the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) {
            return held.Contains(key) && !before.Contains(key);
        }

        public static bool GetMouseButtonDown(int button) {
            return button == 0 && click;
        }
    }

    public static class Resources {
        /// <summary>
        /// The template the host registered under that path, or null.
        /// </summary>
        public static Object Load(string path) {
            GameObject template;
            return Host.prefabs.TryGetValue(path, out template) ? template : null;
        }
    }

    public static class Application {
        /// <summary>
        /// Swaps in the scene the host registered under that name, keeping DontDestroyOnLoad objects.
        /// </summary>
        public static void LoadLevel(string name) {
            Host.Load(name);
        }

        public static void Quit() {
            Host.quit = true;
        }
    }

    /// <summary>
    /// There is no sound device: it says which source played.
    /// </summary>
    public class AudioSource : Component {
        public void Play() {
            Debug.Log("Sound: " + gameObject.name);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";
    }
}
