// Not part of Unity: the stand-in's own driver that runs frames, scenes and script messages for the example and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
        }

        const double Step20ms = 0.02;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> prefabs = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        static double accumulator;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static List<Exception> exceptions = new List<Exception>();
        public static bool editMode;

        public static void AddScene(string name, Action build)
        {
            SceneManager.names.Add(name);
            SceneManager.builders.Add(build);
        }

        public static void Load(int index)
        {
            ClearScene();
            SceneManager.active = index;
            SceneManager.pending = -1;
            SceneManager.builders[index]();
        }

        public static void Frame()
        {
            frame++;
            // Each frame advances a fixed 0.02 s scaled by timeScale, unlike Unity, where frame
            // time varies. The fixed-step rate also comes from this constant, not from
            // Time.fixedDeltaTime. So at timeScale 1 there is exactly one FixedUpdate per frame;
            // at 2 there are two (0.04 accumulated), and at 0.5 there is one every other frame.
            double dt = Step20ms * Time.timeScale;
            Time.now += dt;
            Time.deltaTime = (float)dt;
            Wake();
            if (!editMode)
            {
                accumulator += dt;
                while (dt > 0 && accumulator >= Step20ms - 1e-9)
                {
                    accumulator -= Step20ms;
                    Time.deltaTime = Time.fixedDeltaTime;
                    Send("FixedUpdate");
                    Physics.Step();
                    Wake();
                }
                Time.deltaTime = (float)dt;
            }
            Wake();
            Send("Update");
            foreach (NavMeshAgent agent in Live().OfType<NavMeshAgent>().Where(a => !editMode && a.enabled && a.gameObject.activeInHierarchy))
            {
                agent.Move(Time.deltaTime);
            }
            RunInvokes();
            RunCoroutines();
            Send("LateUpdate");
            FlushDestroys();
            if (SceneManager.pending >= 0)
            {
                Load(SceneManager.pending);
            }
        }

        public static void Wait(float seconds)
        {
            double perFrame = Step20ms * (Time.timeScale > 0 ? Time.timeScale : 1);
            int frames = (int)Math.Ceiling(seconds / perFrame - 1e-6);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Key(string name)
        {
            Input.held.Add(name);
            try
            {
                Frame();
            }
            finally
            {
                Input.held.Remove(name);
            }
        }

        public static GameObject Prefab(GameObject go)
        {
            go.transform.parent = null;
            foreach (GameObject each in go.Tree(new List<GameObject>()))
            {
                each.prefab = true;
                scene.Remove(each);
            }
            prefabs.Add(go);
            return go;
        }

        public static void Tap(Component target, string method, string argument = null)
        {
            try
            {
                MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(mi => mi.Name == method && mi.GetParameters().Length <= 1)
                    .OrderBy(mi => mi.GetParameters().Length == (argument == null ? 0 : 1) ? 0 : 1)
                    .FirstOrDefault();
                if (m == null)
                {
                    throw new MissingMethodException(target.GetType().Name, method);
                }
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { Convert.ChangeType(argument ?? "", ps[0].ParameterType, CultureInfo.InvariantCulture) };
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static void Reset()
        {
            ClearScene();
            prefabs.ForEach(Kill);
            prefabs.Clear();
            SceneManager.names.Clear();
            SceneManager.builders.Clear();
            SceneManager.active = 0;
            PlayerPrefs.values.Clear();
            Input.held.Clear();
            QualitySettings.level = 0;
            exceptions.Clear();
            editMode = false;
            Time.now = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 0.02f;
            accumulator = 0;
            frame = 0;
            Random.source = new System.Random(1);
        }

        public static IEnumerable<GameObject> SceneObjects() => scene.FindAll(go => !go.destroyed);

        static void ClearScene()
        {
            scene.ForEach(Kill);
            scene.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            coroutines.Clear();
            Physics.Clear();
            SceneManager.pending = -1;
        }

        static void Kill(GameObject root)
        {
            foreach (GameObject go in root.Tree(new List<GameObject>()))
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
        }

        static bool Runs(Component c) => !editMode || c.GetType().IsDefined(typeof(ExecuteInEditMode), false);

        // Components of active scene objects, listed now so that changes during a pass do not disturb it.
        static List<Component> Live() => scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components).ToList();

        static bool Ready(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && Runs(c);

        static void Wake()
        {
            foreach (Component c in Live().Where(c => !c.awoken && Ready(c)))
            {
                c.awoken = true;
                if (c is MonoBehaviour mb)
                {
                    Call(mb, "Awake");
                }
            }
            foreach (MonoBehaviour mb in Live().OfType<MonoBehaviour>().Where(mb => mb.awoken && !mb.started && mb.enabled && Ready(mb)))
            {
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
            }
        }

        internal static void AwakeNow(GameObject root)
        {
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>().Where(mb => !mb.awoken && Runs(mb)))
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in Live().OfType<MonoBehaviour>())
            {
                if (mb.started && mb.enabled && Ready(mb))
                {
                    Call(mb, message);
                }
            }
        }

        internal static void SendTo(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(mb => !mb.destroyed).ToList())
            {
                Call(mb, message, arg, true);
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;
            if (!methods.TryGetValue((type, name), out found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && !m.IsAbstract && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        // Calls a script message by name; an exception is logged and the caller goes on.
        internal static object Call(MonoBehaviour target, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = Find(target.GetType(), name);
            int count = m == null ? 0 : m.GetParameters().Length;
            if (m == null || (count == 1 && !hasArg))
            {
                return null;
            }
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, count == 1 ? new[] { arg } : null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation due in invokes.Where(i => Time.now >= i.at - 1e-9).OrderBy(i => i.at).ToList())
            {
                invokes.Remove(due);
                if (due.owner.destroyed)
                {
                    continue;
                }
                if (Find(due.owner.GetType(), due.method) == null)
                {
                    Console.Out.WriteLine("Trying to Invoke method: " + due.owner.GetType().Name + "." + due.method + " couldn't be called.");
                }
                Call(due.owner, due.method);
            }
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.Where(co => !co.done).ToList())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
                else if (frame >= co.frame && Time.now >= co.at - 1e-9 && (co.waitOn == null || co.waitOn.done))
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        // Runs a coroutine up to its next yield and records what it waits for.
        internal static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    co.done = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        return;
                    }
                    continue;
                }
                if (e.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                // Any other yielded value waits just one frame. This loop has no end-of-frame or
                // after-physics resume point as Unity has.
                co.frame = frame + 1;
                co.at = e.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
                co.waitOn = e.Current as Coroutine;
                return;
            }
        }

        /// <summary>
        /// Destroying here sends no OnDestroy or OnDisable, unlike Unity.
        /// </summary>
        static void FlushDestroys()
        {
            List<Object> list = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (Object o in list.Where(o => !o.destroyed))
            {
                if (o is GameObject go)
                {
                    go.transform.parent = null;
                    Kill(go);
                }
                else if (o is Transform)
                {
                    Console.Out.WriteLine("Can't destroy Transform component of '" + o.name + "'.");
                }
                else
                {
                    (o as Component)?.gameObject.components.Remove((Component)o);
                    o.destroyed = true;
                }
            }
            scene.RemoveAll(g => g.destroyed);
        }
    }
}
