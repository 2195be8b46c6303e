// Stand-in for the Unity engine (UnityEngine): not Unity. What the engine keeps inside and what the
// host (example/) drives from outside: the frame loop with the scripts' lifecycle, coroutines and
// timers, trigger contacts, the player's touch, scene loading and the saves file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class Timer
        {
            internal readonly Component owner;
            internal readonly string method;
            internal readonly float at;
            internal readonly Action call;
            internal Timer(Component owner, string method, float at, Action call) { this.owner = owner; this.method = method; this.at = at; this.call = call; }
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(GameObject target, float at)> doomed = new List<(GameObject, float)>();
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int sceneToLoad = -1;
        static bool building, touch;

        /// <summary>Where PlayerPrefs are kept between starts.</summary>
        public static string SavesFile { get; private set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SkateFlip", "PlayerPrefs.txt");

        /// <summary>A new start of the game: nothing in memory, the saves read again from the file given.</summary>
        public static void Start(string savesFile)
        {
            building = true;
            foreach (GameObject root in roots.ToList()) Kill(root);
            building = false;
            foreach (var list in new IList[] { timers, coroutines, doomed }) list.Clear();
            kept.Clear();
            contacts.Clear();
            scenes.Clear();
            sceneToLoad = -1;
            Time.time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.held = Input.wasHeld = touch = false;
            SavesFile = savesFile;
            PlayerPrefs.Reload();
        }

        /// <summary>Registers what builds the scene of that index (the objects and values a scene file holds).</summary>
        public static void AddScene(int index, Action build) => scenes[index] = build;

        /// <summary>Loads a scene now, as the engine does at start.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject root in roots.Where(r => !kept.Contains(r)).ToList()) Kill(root);
            List<GameObject> before = roots.ToList();
            building = true;
            scenes[index]();
            building = false;
            foreach (GameObject root in roots.Except(before).ToList()) Wake(root);
        }

        internal static void LoadSceneLater(int index) => sceneToLoad = index;

        /// <summary>The player's finger (or mouse button 0, or Space): down while held.</summary>
        public static void Touch(bool held) => touch = held;

        /// <summary>Runs one frame of the given length, as the engine's loop does.</summary>
        public static void Frame(float step)
        {
            Time.frameCount++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.wasHeld = Input.held;
            Input.held = touch;
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                LoadScene(index);
            }

            List<MonoBehaviour> scripts = All<MonoBehaviour>().Where(s => s.enabled && s.awoken).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                if (!Running(script)) continue;
                script.started = true;
                script.Call("Start");
            }
            foreach (MonoBehaviour script in scripts)
                if (script.started && Running(script)) script.Call("Update");

            foreach (Timer timer in timers.Where(t => t.at <= Time.time).OrderBy(t => t.at).ToList())
            {
                if (!timers.Remove(timer) || timer.owner == null) continue;
                timer.call();
            }

            foreach (Coroutine routine in coroutines.ToList())
                if (routine.steppedFrame != Time.frameCount && !(routine.waitFor is WaitForEndOfFrame)
                    && (!(routine.waitFor is WaitForSeconds) || Time.time >= routine.resumeAt))
                    Step(routine);

            // Trigger messages come here after Update, timers and most coroutines, whereas in
            // Unity the physics step, and so OnTriggerEnter, runs before Update in the frame.
            TouchTriggers();

            foreach (Coroutine routine in coroutines.Where(c => c.waitFor is WaitForEndOfFrame).ToList())
                Step(routine);
            coroutines.RemoveAll(c => c.done);

            foreach (var entry in doomed.Where(d => d.at <= Time.time).ToList())
            {
                doomed.Remove(entry);
                Kill(entry.target);
            }
        }

        static bool Running(MonoBehaviour script) => script.gameObject != null && script.gameObject.activeInHierarchy && script.enabled;

        internal static IEnumerable<T> All<T>()
        {
            IEnumerable<T> Walk(GameObject go) =>
                go.activeInHierarchy ? go.GetComponents<T>().Concat(go.transform.children.ToList().SelectMany(c => Walk(c.gameObject))) : Enumerable.Empty<T>();
            return roots.ToList().SelectMany(Walk);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            Coroutine coroutine = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            // Running checks enabled, so disabling a script ends its coroutines here; in Unity,
            // disabling a MonoBehaviour leaves its coroutines running, and only deactivating its
            // GameObject stops them.
            if (coroutine.done || !Running(coroutine.owner))
            {
                coroutine.done = true;
                return;
            }
            coroutine.steppedFrame = Time.frameCount;
            try
            {
                coroutine.done = !coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                coroutine.done = true;
            }
            if (coroutine.done) return;
            coroutine.waitFor = coroutine.routine.Current;
            if (coroutine.waitFor is WaitForSeconds wait) coroutine.resumeAt = Time.time + wait.seconds;
        }

        /// <summary>
        /// Sends OnTriggerEnter when a collider of an object with a Rigidbody reaches a trigger: when
        /// the way it moved in this frame passes within the sum of their radii of the trigger's centre.
        /// </summary>
        static void TouchTriggers()
        {
            List<Collider> colliders = All<Collider>().Where(c => c.enabled).ToList();
            // Only the moving collider's Rigidbody counts here, while Unity also reports a contact
            // when just the trigger's object has the Rigidbody; this stub sends only
            // OnTriggerEnter, never OnTriggerStay or OnTriggerExit.
            foreach (Collider mover in colliders.Where(c => !c.isTrigger && c.GetComponentInParent<Rigidbody>() != null))
            {
                Vector3 to = mover.transform.position, from = mover.lastPosition ?? to;
                mover.lastPosition = to;
                foreach (Collider trigger in colliders.Where(c => c.isTrigger))
                {
                    Vector3 way = to - from, centre = trigger.transform.position;
                    float along = way.magnitude < 1e-6f ? 0 : Mathf.Clamp01(Vector3.Dot(centre - from, way) / Vector3.Dot(way, way));
                    bool inside = Vector3.Distance(from + way * along, centre) <= Radius(trigger) + Radius(mover);
                    if (!inside) contacts.Remove((trigger, mover));
                    else if (contacts.Add((trigger, mover)))
                    {
                        trigger.gameObject.SendMessage("OnTriggerEnter", mover);
                        mover.gameObject.SendMessage("OnTriggerEnter", trigger);
                    }
                }
            }
        }

        /// <summary>
        /// Any collider but a sphere counts as a point of radius 0, where Unity tests the
        /// collider's real shape.
        /// </summary>
        static float Radius(Collider collider) => collider is SphereCollider sphere ? sphere.radius : 0;

        internal static void Wake(GameObject go)
        {
            if (building || go.destroyed || !go.activeInHierarchy) return;
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>()) Wake(script);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Wake(child.gameObject);
        }

        internal static void Wake(MonoBehaviour script)
        {
            if (building || !script.gameObject.activeInHierarchy) return;
            if (!script.awoken)
            {
                script.awoken = true;
                script.Call("Awake");
            }
            if (script.enabled && script.gameObject.activeInHierarchy) script.Call("OnEnable");
        }

        internal static void Sleep(GameObject go)
        {
            if (building) return;
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            {
                if (script.enabled && script.awoken) script.Call("OnDisable");
                coroutines.ForEach(c => c.done |= c.owner == script);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Sleep(child.gameObject);
        }

        internal static void Destroy(Object target, float delay)
        {
            // A Component is mapped to its GameObject, so destroying a component destroys its
            // whole object here, while Unity's Destroy removes just that component.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) doomed.Add((go, Time.time + delay));
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Sleep(go);
            foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            kept.Remove(go);
            // No OnDestroy message is sent here, while Unity calls OnDestroy on the awoken scripts
            // of a destroyed object.
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
        }

        internal static void KeepOnLoad(Object target)
        {
            Transform t = (target as GameObject ?? (target as Component)?.gameObject).transform;
            while (t.parent != null) t = t.parent;
            kept.Add(t.gameObject);
        }

        /// <summary>Object.Instantiate: a copy of the object and its children with their components,
        /// references inside the copied tree pointing at the copies, as in Unity.</summary>
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            building = true;
            GameObject copy = Clone(original, null, copies);
            building = false;
            copy.name = original.name + "(Clone)";
            foreach (Component component in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                                                         | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object mapped))
                            field.SetValue(component, mapped);
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Wake(copy);
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name, parent) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)component.Copy();
                clone.gameObject = copy;
                if (clone is MonoBehaviour script) script.awoken = script.started = false;
                if (clone is Collider collider) collider.lastPosition = null;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in original.transform.children) Clone(child.gameObject, copy.transform, copies);
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation { }

    public static class SceneManager
    {
        /// <summary>At the next frame: destroys the loaded scene's objects but the kept ones, then builds the scene.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // Nothing loads until the next Host.Frame, which builds the whole scene at once; this
            // AsyncOperation has no members, unlike Unity's, which reports progress and
            // completion.
            Host.LoadSceneLater(sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}
