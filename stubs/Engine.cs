// Stand-in for the Unity engine's player loop (a host that cannot be had here): MonoBehaviour's
// Awake, Start and Update, coroutines, and the frame that the player program runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool m_awoken;
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal object m_waitingFor;
        internal int m_yieldFrame;
        internal bool m_done;
    }

    // What the engine does for the program that runs it: a fresh start and one frame at a time.
    public static class Engine
    {
        internal static readonly List<Component> s_components = new List<Component>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static int s_mainThread;
        [ThreadStatic] static bool s_constructing;

        // Every live component, in the order they were added.
        public static IEnumerable<Component> components { get { return s_components.ToArray(); } }

        // Starts afresh, as a new run of the program: no objects, no resources, unread prefs.
        public static void Load(string persistentDataPath, string temporaryCachePath)
        {
            s_components.Clear();
            s_coroutines.Clear();
            s_mainThread = Thread.CurrentThread.ManagedThreadId;
            Time.frameCount = 0;
            Directory.CreateDirectory(persistentDataPath);
            Directory.CreateDirectory(temporaryCachePath);
            Application.persistentDataPath = persistentDataPath;
            Application.temporaryCachePath = temporaryCachePath;
            PlayerPrefs.Unload();
            Resources.Clear();
            OVRTouchpad.Reset();
            OVRGamepadController.Reset();
        }

        // One frame: pending Starts, then Update of every active behaviour, then coroutines. Objects
        // made during the frame start on the next one.
        public static void Frame()
        {
            Time.frameCount++;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (Component component in s_components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null) behaviours.Add(behaviour);
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.m_destroyed && !behaviour.m_started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.m_started = true;
                    IEnumerator routine = Call(behaviour, "Start") as IEnumerator;
                    if (routine != null) behaviour.StartCoroutine(routine);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.m_destroyed && behaviour.m_started && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in s_coroutines.ToArray())
            {
                if (!coroutine.m_owner) coroutine.m_done = true;
                else if (!coroutine.m_done && IsReady(coroutine)) Step(coroutine);
            }
            s_coroutines.RemoveAll(coroutine => coroutine.m_done);
        }

        // A new component. As in the engine, its constructor and field initialisers may not read the
        // application paths.
        internal static Component Construct(Type type)
        {
            s_constructing = true;
            try
            {
                return (Component)Activator.CreateInstance(type);
            }
            finally
            {
                s_constructing = false;
            }
        }

        internal static string PathOutsideConstructor(string path)
        {
            if (s_constructing) throw new InvalidOperationException("Application paths cannot be read from a component's constructor or field initialisers; read them in Awake or Start.");
            return path;
        }

        // Awake, once, for each behaviour of an object that is now active in the hierarchy.
        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy) return;
            foreach (Component component in gameObject.m_components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.m_awoken)
                {
                    behaviour.m_awoken = true;
                    Call(behaviour, "Awake");
                }
            }
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                Wake(gameObject.transform.GetChild(i).gameObject);
            }
        }

        // Runs the routine to its first yield at once; the main thread only, as in the engine.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (Thread.CurrentThread.ManagedThreadId != s_mainThread)
            {
                throw new InvalidOperationException("StartCoroutine can only be called from the main thread.");
            }
            Coroutine coroutine = new Coroutine { m_owner = owner, m_routine = routine };
            Step(coroutine);
            if (!coroutine.m_done) s_coroutines.Add(coroutine);
            return coroutine;
        }

        // A Coroutine resumes once it has finished, a WWW once it is done; anything else, null
        // included, on the next frame.
        static bool IsReady(Coroutine coroutine)
        {
            Coroutine inner = coroutine.m_waitingFor as Coroutine;
            if (inner != null) return inner.m_done;
            WWW www = coroutine.m_waitingFor as WWW;
            return (www == null || www.isDone) && coroutine.m_yieldFrame < Time.frameCount;
        }

        static void Step(Coroutine coroutine)
        {
            try
            {
                if (coroutine.m_routine.MoveNext())
                {
                    coroutine.m_waitingFor = coroutine.m_routine.Current;
                    coroutine.m_yieldFrame = Time.frameCount;
                }
                else
                {
                    coroutine.m_done = true;
                }
            }
            catch (Exception exception)
            {
                coroutine.m_done = true;
                Debug.LogException(exception);
            }
        }

        // Calls a lifecycle method of any visibility; an exception is logged and the frame goes on.
        static object Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (info == null) return null;
            try
            {
                return info.Invoke(behaviour, null);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
                return null;
            }
        }
    }
}
