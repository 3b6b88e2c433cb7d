// Stand-in for the Unity player's own loop, which Unity keeps out of sight: scenes, frames, messages,
// coroutines and deferred destroys. Engine is the stand-in's hook for the example, which builds the scenes
// and runs the frames; Time, Application, AsyncOperation and the yield instructions stand in for Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator iterator;
            public object wait;
            public float due;
            public int frame;
        }

        /// <summary>Builds the scene of a build index; the example sets it.</summary>
        public static Action<int> sceneBuilder;
        /// <summary>Told the build index of each scene once it is built.</summary>
        public static Action<int> sceneLoaded;
        /// <summary>Every PlayOneShot since the list was last cleared: "object: clip volume".</summary>
        public static readonly List<string> sounds = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static int frame;
        internal static int requestedScene = -1;
        private static readonly List<Object> ms_destroyed = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> ms_messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Takes an object out of the scene as a prefab, loadable by Resources under path if given.</summary>
        public static void Prefab(GameObject prefab, string path = null)
        {
            foreach (GameObject part in prefab.Tree())
            {
                objects.Remove(part);
            }
            if (path != null)
            {
                prefabs[path] = prefab;
            }
        }

        /// <summary>Destroys the loaded scene, if any, and builds scene index at once.</summary>
        public static void Open(int index)
        {
            loads.Clear();
            requestedScene = -1;
            foreach (GameObject gameObject in objects.ToList())
            {
                Remove(gameObject);
            }
            objects.Clear();
            routines.Clear();
            ms_destroyed.Clear();
            Physics.Clear();
            Application.loadedLevel = index;
            sceneBuilder(index);
            sceneLoaded?.Invoke(index);
        }

        /// <summary>Runs one frame of Time.deltaTime.</summary>
        public static void Frame()
        {
            ++frame;
            List<MonoBehaviour> fresh = Behaviours().Where(b => !b.m_started && b.isActiveAndEnabled).ToList();
            foreach (MonoBehaviour behaviour in fresh)
            {
                behaviour.m_started = true;
                Send(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in fresh)
            {
                Send(behaviour, "Start");
            }
            Call("FixedUpdate");
            Physics.Step();
            Resume(w => w is WaitForFixedUpdate);
            Call("Update");
            Resume(w => !(w is WaitForFixedUpdate || w is WaitForEndOfFrame));
            Resume(w => w is WaitForEndOfFrame);
            while (ms_destroyed.Count > 0)
            {
                Object gone = ms_destroyed[0];
                ms_destroyed.RemoveAt(0);
                Remove(gone);
            }
            AsyncOperation load = loads.FirstOrDefault();
            if (requestedScene >= 0)
            {
                Open(requestedScene);
            }
            else if (load != null && load.allowSceneActivation)
            {
                load.isDone = true;
                Open(load.m_scene);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !ms_destroyed.Contains(obj))
            {
                ms_destroyed.Add(obj);
            }
        }

        private static void Remove(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                foreach (GameObject part in gameObject.Tree().Reverse().ToList())
                {
                    foreach (Component component in part.m_components.ToList())
                    {
                        Remove(component);
                    }
                    part.m_destroyed = true;
                    objects.Remove(part);
                }
                gameObject.transform.m_parent?.m_children.Remove(gameObject.transform);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour && behaviour.m_started)
                {
                    Send(behaviour, "OnDestroy");
                }
                if (!(component is Transform))
                {
                    component.gameObject.m_components.Remove(component);
                }
                component.m_destroyed = true;
            }
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_components.OfType<MonoBehaviour>()).ToList();
        }

        private static void Call(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour != null && behaviour.m_started && behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>Sends a message to every script of an object, found by name on its class or a base class.</summary>
        internal static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target.m_components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, argument);
            }
        }

        private static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            Type type = behaviour.GetType();
            if (!ms_messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                ms_messages[(type, message)] = method;
            }
            if (method == null || behaviour.m_destroyed)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator iterator)
        {
            Routine routine = new Routine { owner = owner, iterator = iterator };
            routines.Add(routine);
            Step(routine);
        }

        private static void Resume(Func<object, bool> phase)
        {
            foreach (Routine routine in routines.ToList())
            {
                if (!routines.Contains(routine) || !phase(routine.wait))
                {
                    continue;
                }
                if (routine.owner == null)
                {
                    routines.Remove(routine);
                }
                else if ((routine.frame < frame || routine.wait is WaitForEndOfFrame)
                    && Time.time >= routine.due - 0.0001f
                    && !(routine.wait is AsyncOperation load && !load.isDone))
                {
                    Step(routine);
                }
            }
        }

        private static void Step(Routine routine)
        {
            routine.frame = frame;
            bool more;
            try
            {
                more = routine.iterator.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                more = false;
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.wait = routine.iterator.Current;
            routine.due = routine.wait is WaitForSeconds seconds ? Time.time + seconds.m_seconds : 0;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return 0.02f; }
        }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }

        public static float time
        {
            get { return Engine.frame * 0.02f; }
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index)
        {
            Engine.requestedScene = index;
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            AsyncOperation load = new AsyncOperation { m_scene = index };
            Engine.loads.Add(load);
            return load;
        }
    }

    public class AsyncOperation
    {
        internal int m_scene;

        public bool allowSceneActivation { get; set; } = true;

        public bool isDone { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class WaitForFixedUpdate
    {
    }
}
