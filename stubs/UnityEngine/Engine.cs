// Stand-in for the Unity engine (UnityEngine), written for this project: the driver (player loop, scenes, input, contacts) and the message, invoke and coroutine plumbing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string DataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? "./data";
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static event Action<string> Log;
        // The network stand-ins (stubs/Photon) deliver here, each frame, what arrived since the last one.
        internal static event Action Network;

        internal const float Step = 1f / 30;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly object[] none = new object[0];
        internal static string requestedScene;
        static double nextFixed;

        public static IReadOnlyList<string> Lines => Gui.lines;
        public static string Text => string.Join("\n", Gui.lines);

        public static void Reset()
        {
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            doomed.Clear();
            invokes.Clear();
            coroutines.Clear();
            requestedScene = null;
            nextFixed = 0;
            Time.Reset();
            Input.Reset();
            Gui.Reset();
            Screen.Reset();
            Resources.Reset();
            Social.Reset();
            Random.Reset();
            Physics2D.Reset();
            PlayerPrefs.Reload();
        }

        public static void LoadScene(string name)
        {
            if (!Scenes.TryGetValue(name, out var build))
            {
                Print("no such scene: " + name);
                return;
            }
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && !go.keep) DestroyNow(go);
            objects.RemoveAll(g => g.destroyed);
            Time.levelStart = Time.now;
            try { build(); } catch (Exception e) { Report(e); }
        }

        public static void Frame()
        {
            if (requestedScene != null)
            {
                var scene = requestedScene;
                requestedScene = null;
                LoadScene(scene);
            }
            Input.BeginFrame();

            foreach (var b in Behaviours())
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    if (Lifecycle(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
                }
            Network?.Invoke();
            foreach (var b in Behaviours())
                if (b.started && Alive(b)) Lifecycle(b, "Update");

            while (nextFixed <= Time.now + 1e-6)
            {
                Time.fixedTime = (float)nextFixed;
                foreach (var b in Behaviours())
                    if (b.started && Alive(b)) Lifecycle(b, "FixedUpdate");
                // Bodies only move by their velocity, with no gravity, drag or collision response
                // as in Unity's physics; contacts happen only through Hit.
                foreach (var go in objects.ToArray())
                    if (go.live)
                        foreach (var body in go.GetComponents<Rigidbody2D>()) body.position += body.velocity * Time.fixedDeltaTime;
                nextFixed += Time.fixedDeltaTime;
            }

            var due = invokes.Where(i => i.due <= Time.now + 1e-6).OrderBy(i => i.due).ToList();
            invokes.RemoveAll(due.Contains);
            foreach (var i in due)
                if (i.owner != null) Run(i.method, i.owner, none);

            foreach (var co in coroutines.ToArray())
                if (co.owner == null) co.done = true;
                else if (!co.done && Ready(co)) Advance(co);
            coroutines.RemoveAll(c => c.done);

            Gui.Begin();
            // OnGUI runs once per frame here, whereas Unity calls it several times a frame, once
            // for each GUI event such as Layout and Repaint.
            foreach (var b in Behaviours())
            {
                var onGui = Method(b.GetType(), "OnGUI", 0);
                if (onGui == null || !b.started || !Alive(b)) continue;
                GUI.enabled = true;
                GUI.color = Color.white;
                GUI.skin = null;
                Run(onGui, b, none);
            }
            Gui.End();

            while (doomed.Count > 0)
            {
                var batch = doomed.ToArray();
                doomed.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);

            Time.now += Step * Time.timeScale;
            Time.real += Step;
            Time.frameCount++;
            Input.EndFrame();
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / Step - 1e-4); i > 0; i--) Frame();
        }

        public static void Click(string text) => Gui.Click(text);
        public static void Type(string text) => Gui.Type(text);
        public static void Select(string text) => Gui.Select(text);
        public static void Key(KeyCode key) => Input.pending.Add(key);

        public static void Touch(float x, float y)
        {
            Input.touching = true;
            Input.touchPosition = new Vector2(x, y);
        }

        public static void Release() => Input.touching = false;

        public static void Pause(bool paused)
        {
            foreach (var b in Behaviours()) Deliver(b, "OnApplicationPause", true, paused);
        }

        public static bool Hit(string a, string b)
        {
            var first = FindPath(a);
            var second = FindPath(b);
            if (first == null || second == null) return false;
            var c1 = first.GetComponent<Collider2D>();
            var c2 = second.GetComponent<Collider2D>();
            // Physics does not run while the game is paused (timeScale 0).
            if (c1 != null && c2 != null && Physics2D.Ignored(c1, c2) || Time.timeScale == 0f) return true;
            bool trigger = c1 != null && c1.isTrigger || c2 != null && c2.isTrigger;
            Contact(first, second, c1, c2, trigger);
            Contact(second, first, c2, c1, trigger);
            return true;
        }

        static void Contact(GameObject self, GameObject other, Collider2D own, Collider2D theirs, bool trigger)
        {
            Vector2 d = self.transform.position - other.transform.position;
            var collision = new Collision2D(theirs, new[] { new ContactPoint2D(d.magnitude > 1e-6f ? d.normalized : new Vector2(1, 0), theirs, own) });
            foreach (var b in self.GetComponents<MonoBehaviour>())
            {
                // A solid contact falls through to the trigger messages when the behaviour has no
                // OnCollisionEnter2D, and OnTriggerStay2D follows Enter at once; Unity sends
                // trigger messages only when a collider is a trigger, and Stay only on later
                // physics steps.
                if (!trigger && Deliver(b, "OnCollisionEnter2D", true, collision)) continue;
                Deliver(b, "OnTriggerEnter2D", true, theirs);
                Deliver(b, "OnTriggerStay2D", true, theirs);
            }
        }

        static GameObject FindPath(string path)
        {
            var names = path.Split('/');
            var go = GameObject.Find(names[0]);
            for (int i = 1; go != null && i < names.Length; i++)
                go = go.transform.children.Select(t => t.gameObject).FirstOrDefault(g => g.name == names[i] && g.live);
            return go;
        }

        static string lastPrinted;

        // The console collapses a line repeated at once, as Unity's console can; Log gets every one.
        internal static void Print(string line)
        {
            if (line != lastPrinted) Console.WriteLine(line);
            lastPrinted = line;
            Log?.Invoke(line);
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Print("Exception: " + e.GetType().Name + ": " + e.Message + " at " + e.StackTrace?.Split('\n')[0].Trim());
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (go.live)
                    foreach (var c in go.components)
                        if (c is MonoBehaviour b && b.awoken && Alive(b)) list.Add(b);
            return list;
        }

        static bool Alive(MonoBehaviour b) => !b.destroyed && b.gameObject.live;

        // Methods of that name declared on the type or its bases (public or not), most derived first.
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.ContainsGenericParameters));
            return methods[(type, name)] = list.ToArray();
        }

        static MethodInfo Method(Type type, string name, int arity) => Methods(type, name).FirstOrDefault(m => m.GetParameters().Length == arity);

        static object Run(MethodInfo method, object target, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (Exception e) { Report(e); return null; }
        }

        static object Lifecycle(Component c, string name)
        {
            var m = Method(c.GetType(), name, 0);
            return m == null ? null : Run(m, c, none);
        }

        // A Unity message: the one-parameter method that takes the value (converted if need be), else the parameterless one.
        internal static bool Deliver(Component c, string name, bool hasValue, object value)
        {
            if (hasValue)
                foreach (var m in Methods(c.GetType(), name))
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && Fits(ps[0].ParameterType, ref value))
                    {
                        Run(m, c, new[] { value });
                        return true;
                    }
                }
            var plain = Method(c.GetType(), name, 0);
            if (plain != null) Run(plain, c, none);
            return plain != null;
        }

        static bool Fits(Type type, ref object value)
        {
            if (value == null) return !type.IsValueType;
            if (type.IsInstanceOfType(value)) return true;
            if (!(value is IConvertible) || !type.IsPrimitive) return false;
            try { value = Convert.ChangeType(value, type, CultureInfo.InvariantCulture); return true; }
            catch (Exception) { return false; }
        }

        internal static void Send(IEnumerable<GameObject> targets, string kind, string name, bool hasValue, object value)
        {
            bool received = false;
            foreach (var go in targets.ToArray())
                foreach (var b in go.GetComponents<MonoBehaviour>())
                    received |= Deliver(b, name, hasValue, value);
            if (!received) Print(kind + " " + name + " has no receiver");
        }

        internal static void Awaken(GameObject go)
        {
            if (!go.live) return;
            foreach (var c in go.components.ToArray()) Awake(c);
            foreach (var t in go.transform.children.ToArray()) Awaken(t.gameObject);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour) Lifecycle(c, "Awake");
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
                foreach (var c in go.components) Finish(c);
                go.destroyed = true;
                go.transform.parent = null;
            }
            else if (o is Component c)
            {
                // A Transform is left in place without a word; Unity refuses too, but logs an
                // error.
                if (c is Transform) return;
                Finish(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Finish(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken && c is MonoBehaviour) Lifecycle(c, "OnDestroy");
            c.destroyed = true;
        }

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal MethodInfo method;
            internal double due;
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
        {
            var m = Method(owner.GetType(), name, 0);
            if (m == null) Print("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
            else invokes.Add(new Invocation { owner = owner, method = m, due = Time.now + delay });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); break; }
                if (!more) { co.stack.Pop(); continue; }
                if (top.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.wait = top.Current;
                co.frame = Time.frameCount;
                return;
            }
            co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WWW www: return www.isDone;
                case Coroutine other: return other.done;
                // A yielded value that is not a WWW, a Coroutine or an IEnumerator resumes on the
                // next frame, whatever it asks for; in Unity, WaitForSeconds and
                // WaitForFixedUpdate wait their own time.
                default: return Time.frameCount > co.frame;
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal bool done;
    }
}
