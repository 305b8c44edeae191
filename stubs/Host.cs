// Stand-in for the Unity player itself, the host's part and not Unity's API: the build settings'
// scenes, the frame loop that sends the scripts' messages, invokes and coroutines, and the mouse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        static List<string> sceneNames = new List<string>();
        static List<Action> sceneBuilds = new List<Action>();
        static List<(MonoBehaviour owner, float due, int frame, Action run)> waits = new List<(MonoBehaviour, float, int, Action)>();
        static bool building;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static int pending = -1;
        internal static Scene active;
        internal static Vector3? click;

        /// <summary>
        /// Adds a scene to the build settings, or replaces the build of one already there; build lays
        /// out the scene's objects as its scene file would.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            int index = SceneIndex(name);
            if (index < 0)
            {
                sceneNames.Add(name);
                sceneBuilds.Add(build);
            }
            else
            {
                sceneBuilds[index] = build;
            }
        }

        internal static int SceneIndex(string name)
        {
            return sceneNames.IndexOf(name);
        }

        /// <summary>
        /// A click at a screen point, top-left origin, for the next frame's OnGUI.
        /// </summary>
        public static void Click(float x, float y)
        {
            click = new Vector3(x, y, 0);
        }

        public static void Frame(float deltaTime)
        {
            if (pending >= 0)
            {
                Load();
            }
            Time.frameCount++;
            Time.time += deltaTime * Time.timeScale;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            SendAll("Update");
            var due = waits.FindAll(w => Time.time >= w.due && Time.frameCount >= w.frame);
            waits.RemoveAll(due.Contains);
            foreach (var wait in due)
            {
                if (!wait.owner.gameObject.destroyed)
                {
                    wait.run();
                }
            }
            SendAll("OnGUI");
            click = null;
        }

        static void Load()
        {
            int index = pending;
            pending = -1;
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            objects.Clear();
            waits.Clear();
            active = new Scene { name = sceneNames[index], buildIndex = index };
            building = true;
            sceneBuilds[index]();
            building = false;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList())
            {
                Refresh(go);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Live(MonoBehaviour behaviour)
        {
            return behaviour.enabled && !behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && Live(behaviour))
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        /// <summary>
        /// After an object's activation changes: Awake once and OnEnable on each activation for the
        /// components that are now active in the hierarchy. Held back while a scene is built.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (building)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!go.activeInHierarchy)
                {
                    behaviour.live = false;
                    continue;
                }
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                if (behaviour.enabled && !behaviour.live && go.activeInHierarchy)
                {
                    behaviour.live = true;
                    Send(behaviour, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void Remove(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                Remove(child.gameObject);
            }
        }

        internal static void Schedule(MonoBehaviour owner, float due, int frame, Action run)
        {
            waits.Add((owner, due, frame, run));
        }

        /// <summary>
        /// Runs a coroutine to its next yield: WaitForSeconds waits in scaled time, anything else a frame.
        /// </summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext())
            {
                return;
            }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            if (wait != null)
            {
                Schedule(owner, Time.time + wait.seconds, 0, () => Step(owner, routine));
            }
            else
            {
                Schedule(owner, 0, Time.frameCount + 1, () => Step(owner, routine));
            }
        }
    }
}
