// Stand-in for the Unity player loop: the fixed-step frame, the messages Unity sends to scripts by
// name, coroutines and scene loading. The player and the tests run frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Time.time advances exactly 0.02 every frame; in Unity the frame time follows real time.
        /// </summary>
        public const float step = 0.02f;

        /// <summary>
        /// Set once Application.Quit has run; the player then stops.
        /// </summary>
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building, inFrame;
        static int frame, pendingScene = -1;

        /// <summary>
        /// Stand-in: the object of that name, active or not.
        /// </summary>
        public static GameObject FindAny(string name)
        {
            return objects.FirstOrDefault(g => g.name == name);
        }

        public static void Frame()
        {
            inFrame = true;
            frame++;
            Time.time = (float)(frame * (double)step);
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // Only Start, Update and OnGUI are sent. Unity also calls LateUpdate after Update each
            // frame and FixedUpdate on its own fixed step.
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Alive(b))
                    Send(b, "Update");
            Resume(false);
            Render();
            GUI.drawn.Clear();
            // OnGUI runs once per frame here, while Unity calls it several times per frame, once
            // for each GUI event such as layout and repaint.
            foreach (MonoBehaviour b in Behaviours())
                if (Alive(b))
                    Send(b, "OnGUI");
            Resume(true);
            inFrame = false;
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                Load(index);
            }
            Input.EndFrame();
            GUI.clicked = null;
        }

        /// <summary>
        /// Sends a message, such as OnApplicationFocus, to every enabled script on an active object.
        /// </summary>
        public static void SendAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (Alive(b))
                    Send(b, message, args);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList();
        }

        static bool Alive(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Cameras in depth order, each bracketing its render with its scripts' OnPreRender and OnPostRender.
        /// </summary>
        static void Render()
        {
            foreach (Camera camera in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToList())
            {
                List<MonoBehaviour> scripts = camera.gameObject.GetComponents<MonoBehaviour>().Where(b => b.awoken).ToList();
                // Nothing is drawn between the two messages; every OnPreRender of a camera runs
                // before any of its OnPostRender.
                foreach (string message in new[] { "OnPreRender", "OnPostRender" })
                    foreach (MonoBehaviour b in scripts)
                        if (Alive(b))
                            Send(b, message);
            }
        }

        /// <summary>
        /// Calls the method of that name, private ones too; one that returns IEnumerator runs as a
        /// coroutine. An exception is logged and the frame goes on, as in Unity.
        /// </summary>
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[(type, message)] = method;
            }
            if (method == null)
                return;
            try
            {
                object result = method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator routine)
                    StartCoroutine(b, routine);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        static void Report(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which))
                c.done = true;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w)
                c.resumeAt = Time.time + w.seconds;
        }

        /// <summary>
        /// null and WaitForSeconds resume in a later frame, after the Updates; WaitForEndOfFrame at the end of this one.
        /// </summary>
        static void Resume(bool endOfFrame)
        {
            coroutines.RemoveAll(c => c.done);
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || (c.wait is WaitForEndOfFrame) != endOfFrame)
                    continue;
                if (endOfFrame || (c.frame < frame && (!(c.wait is WaitForSeconds) || Time.time + 0.0001f >= c.resumeAt)))
                    Step(c);
            }
        }

        /// <summary>
        /// Awakes the scripts of an active object and of its active children, unless a scene is being built.
        /// </summary>
        internal static void Awaken(GameObject go)
        {
            if (building)
                return;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                if (!b.awoken && !b.destroyed && go.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeInHierarchy)
                    Awaken(child.gameObject);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>().Where(b => b.awoken))
            {
                StopCoroutines(c => c.owner == b);
                if (b.enabled)
                    Send(b, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Deactivated(child.gameObject);
        }

        /// <summary>
        /// The object goes at once, with OnDisable and OnDestroy sent immediately. Unity's
        /// Object.Destroy waits until after the current Update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            var go = obj as GameObject;
            if (go == null)
            {
                Remove((Component)obj);
                return;
            }
            foreach (Transform child in go.transform.children.ToList())
                Destroy(child.gameObject);
            foreach (Component c in go.components.ToList())
                Remove(c);
            go.destroyed = true;
            objects.Remove(go);
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
        }

        static void Remove(Component c)
        {
            var b = c as MonoBehaviour;
            if (b != null && b.awoken)
            {
                StopCoroutines(r => r.owner == b);
                if (b.enabled && b.gameObject.activeInHierarchy)
                    Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        /// <summary>
        /// Loads at the end of the frame when asked during one, else at once.
        /// </summary>
        internal static void LoadScene(int index)
        {
            if (index < 0 || index >= SceneManager.scenes.Count)
                throw new ArgumentException("Scene " + index + " couldn't be loaded because it has not been added to the build settings");
            if (inFrame)
                pendingScene = index;
            else
                Load(index);
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then awakes it.
        /// </summary>
        static void Load(int index)
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToList())
                Destroy(go);
            building = true;
            try
            {
                SceneManager.scenes[index].Value();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && g.activeInHierarchy).ToList())
                Awaken(go);
        }
    }
}
