// Stand-in for the Unity engine: the player's frame loop. Not a Unity API: this is the part of the
// host that runs the scene; the start (examples/Player) and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop. One Frame(): time advances by FrameStep (simulated, never the wall clock;
    /// scaled by Time.timeScale for Time.time/deltaTime), then Start for components not yet started,
    /// Update, coroutines (yield null, WaitForSeconds, WWW, ...), LateUpdate, coroutines waiting for
    /// WaitForEndOfFrame, and finally the objects given to Object.Destroy are destroyed.
    /// Application.Quit sets QuitRequested: OnApplicationQuit is sent, PlayerPrefs saved, and no
    /// more frames run (Frame returns false) until Reset.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>Seconds of simulated time per frame (unscaled). Default 0.02 s (50 frames a second).</summary>
        public static float FrameStep = 0.02f;

        /// <summary>When true, an exception in a message or coroutine is rethrown from Frame() after logging.</summary>
        public static bool ThrowExceptions;

        /// <summary>Echo Debug.Log messages to the console (stderr). Warnings and errors: EchoErrors.</summary>
        public static bool EchoLogs;

        public static bool EchoErrors = true;

        /// <summary>Exceptions thrown by messages and coroutines (logged, then the loop went on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Every Debug.LogError / LogException / LogAssertion message, in order.</summary>
        public static readonly List<string> ErrorLog = new List<string>();

        /// <summary>The urls given to Application.OpenURL.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        /// <summary>Application.version.</summary>
        public static string AppVersion = "1.0";

        /// <summary>The pointer (mouse button 0) for Input: the host moves/holds it between frames.</summary>
        public static Vector3 MousePosition;

        public static bool MouseHeld;

        public static bool QuitRequested { get; private set; }

        public static int FrameCount { get { return s_FrameCount; } }

        internal const double TimeEpsilon = 1e-4;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static int s_FrameCount;
        internal static float s_TimeScale = 1f;
        static bool s_InFrame;
        static bool s_InEndOfFrame;
        static bool s_QuitPending;
        internal static bool s_HeldNow, s_HeldBefore; // MouseHeld at the start of this frame and of the one before
        static ExceptionDispatchInfo s_Rethrow;

        // ---------------------------------------------------------------- public loop

        /// <summary>Runs one frame. Returns false (and runs nothing) once Application.Quit was called.</summary>
        public static bool Frame()
        {
            if (QuitRequested) return false;
            if (s_InFrame) throw new InvalidOperationException("EngineLoop.Frame() called from inside a frame");
            s_InFrame = true;
            try
            {
                ProcessDestroys();
                s_FrameCount++;
                s_HeldBefore = s_HeldNow;
                s_HeldNow = MouseHeld;
                s_UnscaledTime += FrameStep;
                s_Time += FrameStep * (double)s_TimeScale;

                MonoBehaviour[] list = s_Behaviours.ToArray();
                foreach (MonoBehaviour mb in list)
                {
                    if (mb.m_Destroyed || !mb.m_EnabledSent || mb.m_Started) continue;
                    mb.m_Started = true;
                    IEnumerator routine = Send(mb, "Start") as IEnumerator;
                    if (routine != null && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
                        StartCoroutine(mb, routine);
                }
                // This loop sends only Start, Update and LateUpdate. It never sends FixedUpdate or
                // OnGUI, which Unity also calls every frame or fixed step.
                foreach (MonoBehaviour mb in list)
                    if (!mb.m_Destroyed && mb.m_EnabledSent && mb.m_Started) Send(mb, "Update");

                RunCoroutines(false);
                foreach (AsyncOperation op in s_PendingOps.ToArray())
                    if (op.isDone) { s_PendingOps.Remove(op); op.SendCompleted(); }

                foreach (MonoBehaviour mb in list)
                    if (!mb.m_Destroyed && mb.m_EnabledSent && mb.m_Started) Send(mb, "LateUpdate");

                s_InEndOfFrame = true;
                RunCoroutines(true);
                s_InEndOfFrame = false;

                ProcessDestroys();
                if (s_QuitPending) DoQuit();
                Compact();
            }
            finally
            {
                s_InFrame = false;
                s_InEndOfFrame = false;
            }
            ThrowPending();
            return true;
        }

        /// <summary>Runs n frames (fewer if Application.Quit is called). Returns the number run.</summary>
        public static int RunFrames(int n)
        {
            int done = 0;
            for (int i = 0; i < n; i++)
            {
                if (!Frame()) break;
                done++;
            }
            return done;
        }

        /// <summary>
        /// Runs frames until cond() is true (checked before each frame), at most maxFrames.
        /// Returns whether cond() became true.
        /// </summary>
        public static bool RunUntil(Func<bool> cond, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (cond()) return true;
                if (!Frame()) return cond();
            }
            return cond();
        }

        /// <summary>Runs as many frames as make up the given simulated (unscaled) seconds.</summary>
        public static int RunSeconds(float simulatedSeconds)
        {
            int n = (int)Math.Ceiling(simulatedSeconds / FrameStep - 1e-3);
            return RunFrames(n);
        }

        /// <summary>
        /// Back to a fresh start: destroys every object (OnDisable/OnDestroy are sent), stops all
        /// coroutines, sets time, frame count, timeScale and the pointer back, forgets the PlayerPrefs cache (read
        /// again from the file at next use), the Resources placeholders, log callbacks, logs and Quit.
        /// FrameStep keeps its value.
        /// </summary>
        public static void Reset()
        {
            if (s_InFrame) throw new InvalidOperationException("EngineLoop.Reset() called from inside a frame");
            foreach (GameObject g in s_Objects.ToArray())
                if (!g.m_Destroyed && g.m_Transform.m_Parent == null) DestroyNow(g);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_PendingOps.Clear();
            s_PendingDestroy.Clear();
            s_Time = 0;
            s_UnscaledTime = 0;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            s_QuitPending = false;
            MousePosition = Vector3.zero;
            MouseHeld = s_HeldNow = s_HeldBefore = false;
            s_Rethrow = null;
            QuitRequested = false;
            Exceptions.Clear();
            ErrorLog.Clear();
            OpenedURLs.Clear();
            PlayerPrefs.ClearCache();
            Resources.ClearCache();
            Application.ClearLogCallbacks();
            Application.targetFrameRate = -1;
            Screen.ResetToDefaults();
        }

        /// <summary>Sends OnApplicationPause(paused) to every active and enabled MonoBehaviour.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_EnabledSent) Send(mb, "OnApplicationPause", paused);
            ThrowPending();
        }

        /// <summary>
        /// What the screen shows: one line per active object that shows text (UI Text, TextMesh...),
        /// "path/of/object: text", in hierarchy order (roots in creation order, children in sibling
        /// order). Line breaks inside a text are written as \n.
        /// </summary>
        public static string DumpScreen()
        {
            var sb = new StringBuilder();
            foreach (GameObject g in Roots())
                DumpTree(g.transform, "", sb, true);
            return sb.ToString();
        }

        /// <summary>Every active object's path with its component type names (for a person to read).</summary>
        public static string DumpHierarchy()
        {
            var sb = new StringBuilder();
            foreach (GameObject g in Roots())
                DumpTree(g.transform, "", sb, false);
            return sb.ToString();
        }

        static List<GameObject> Roots()
        {
            var roots = new List<GameObject>();
            foreach (GameObject g in s_Objects)
                if (!g.m_Destroyed && !g.m_Asset && g.m_Transform.m_Parent == null && g.m_ActiveSelf) roots.Add(g);
            return roots;
        }

        static void DumpTree(Transform t, string parentPath, StringBuilder sb, bool textOnly)
        {
            GameObject g = t.m_GameObject;
            if (g.m_Destroyed || !g.m_ActiveSelf) return;
            string path = parentPath.Length == 0 ? g.name : parentPath + "/" + g.name;
            if (textOnly)
            {
                foreach (Component c in g.m_Components)
                {
                    if (c.m_Destroyed) continue;
                    Behaviour b = c as Behaviour;
                    if (b != null && !b.m_Enabled) continue;
                    string text = c.ScreenText;
                    if (string.IsNullOrEmpty(text)) continue;
                    sb.Append(path).Append(": ").Append(text.Replace("\r\n", "\\n").Replace("\n", "\\n")).Append('\n');
                }
            }
            else
            {
                sb.Append(path).Append(" [");
                bool first = true;
                foreach (Component c in g.m_Components)
                {
                    if (c.m_Destroyed) continue;
                    if (!first) sb.Append(", ");
                    sb.Append(c.GetType().Name);
                    first = false;
                }
                sb.Append("]\n");
            }
            foreach (Transform ch in t.m_Children.ToArray())
                DumpTree(ch, path, sb, textOnly);
        }

        // ---------------------------------------------------------------- registry and messages

        internal static void Register(GameObject g)
        {
            s_Objects.Add(g);
        }

        internal static void RegisterComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) s_Behaviours.Add(mb);
        }

        /// <summary>Registers a copied hierarchy (objects and components) made by Instantiate.</summary>
        internal static void RegisterTree(GameObject g)
        {
            s_Objects.Add(g);
            foreach (Component c in g.m_Components)
                if (!(c is Transform)) RegisterComponent(c);
            foreach (Transform ch in g.m_Transform.m_Children)
                RegisterTree(ch.m_GameObject);
        }

        /// <summary>Brings every component below g in line with the active state (Awake/OnEnable/OnDisable).</summary>
        internal static void RefreshTree(GameObject g)
        {
            if (g == null || g.m_Destroyed) return;
            foreach (Component c in g.m_Components.ToArray())
                RefreshComponent(c);
            foreach (Transform ch in g.m_Transform.m_Children.ToArray())
                RefreshTree(ch.m_GameObject);
        }

        internal static void RefreshComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Destroyed || mb.m_GameObject == null) return;
            bool active = mb.m_GameObject.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
                if (mb.m_Destroyed) return;
                active = mb.m_GameObject.activeInHierarchy;
            }
            bool shouldEnable = active && mb.m_Enabled;
            if (shouldEnable && !mb.m_EnabledSent)
            {
                mb.m_EnabledSent = true;
                Send(mb, "OnEnable");
            }
            else if (!shouldEnable && mb.m_EnabledSent)
            {
                mb.m_EnabledSent = false;
                Send(mb, "OnDisable");
            }
            if (!active) StopCoroutines(mb, null, null);
        }

        static MethodInfo FindMessage(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMessage(mb.GetType(), message, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        /// <summary>SendMessage: the named method taking one argument (value) or none. False if there is none.</summary>
        internal static bool SendNamed(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMessage(mb.GetType(), name, 1);
            object[] args = new[] { value };
            if (m == null)
            {
                m = FindMessage(mb.GetType(), name, 0);
                args = null;
            }
            if (m == null) return false;
            try
            {
                m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Report(e);
            }
            return true;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
            if (ThrowExceptions && s_Rethrow == null) s_Rethrow = ExceptionDispatchInfo.Capture(e);
        }

        static void ThrowPending()
        {
            if (s_Rethrow == null) return;
            ExceptionDispatchInfo e = s_Rethrow;
            s_Rethrow = null;
            e.Throw();
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            s_Coroutines.Add(c);
            Step(c);
            if (!s_InFrame) ThrowPending();
            return c;
        }

        /// <summary>Stops owner's coroutines: all of them, or the one started with routine / the given one.</summary>
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine which)
        {
            for (int i = s_Coroutines.Count - 1; i >= 0; i--)
            {
                Coroutine c = s_Coroutines[i];
                if (c.m_Owner != owner || c.m_Done) continue;
                if (routine != null && c.m_Root != routine) continue;
                if (which != null && c != which) continue;
                c.m_Done = true;
                s_Coroutines.RemoveAt(i);
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator e = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Finish(c);
                    Report(ex);
                    return;
                }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                if (SetWait(c, e.Current)) return;
            }
        }

        /// <summary>Records what the coroutine now waits for; false when it goes on at once (a nested IEnumerator).</summary>
        static bool SetWait(Coroutine c, object y)
        {
            c.m_AfterFrame = s_FrameCount;
            c.m_WaitObj = y;
            if (y is WaitForSeconds)
            {
                c.m_Kind = 1;
                c.m_Until = s_Time + ((WaitForSeconds)y).m_Seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                c.m_Kind = 2;
                c.m_AfterFrame = (s_InFrame && !s_InEndOfFrame) ? s_FrameCount - 1 : s_FrameCount;
            }
            else if (y is Coroutine)
            {
                c.m_Kind = 3;
            }
            else if (y is AsyncOperation)
            {
                c.m_Kind = 4;
            }
            else if (y is CustomYieldInstruction)
            {
                c.m_Kind = ((CustomYieldInstruction)y).keepWaiting ? 5 : 0;
            }
            else if (y is IEnumerator)
            {
                c.m_Stack.Push((IEnumerator)y);
                return false;
            }
            else
            {
                c.m_Kind = 0;
            }
            return true;
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (s_FrameCount <= c.m_AfterFrame) return false;
            if (endOfFrame) return c.m_Kind == 2;
            switch (c.m_Kind)
            {
                case 0: return true;
                case 1: return s_Time + TimeEpsilon >= c.m_Until;
                case 3: return ((Coroutine)c.m_WaitObj).m_Done;
                case 4: return ((AsyncOperation)c.m_WaitObj).isDone;
                case 5: return !((CustomYieldInstruction)c.m_WaitObj).keepWaiting;
                default: return false;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                MonoBehaviour o = c.m_Owner;
                if (o.m_Destroyed || o.m_GameObject == null || !o.m_GameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                if (Ready(c, endOfFrame)) Step(c);
            }
        }

        // ---------------------------------------------------------------- destroy

        internal static void ScheduleDestroy(Object o, float delay)
        {
            foreach (var p in s_PendingDestroy)
                if (ReferenceEquals(p.Key, o)) return;
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(o, s_Time + delay));
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = new List<Object>();
                for (int i = 0; i < s_PendingDestroy.Count; i++)
                {
                    if (s_PendingDestroy[i].Value <= s_Time + TimeEpsilon)
                    {
                        due.Add(s_PendingDestroy[i].Key);
                        s_PendingDestroy.RemoveAt(i);
                        i--;
                    }
                }
                if (due.Count == 0) return;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                DestroyGameObject(g);
                return;
            }
            Component c = o as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the Transform component of " + c.name + " is not allowed; destroy the GameObject instead.");
                    return;
                }
                DestroyComponent(c);
                return;
            }
            o.m_Destroyed = true;
        }

        static void Collect(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (Transform ch in g.m_Transform.m_Children)
                Collect(ch.m_GameObject, all);
        }

        static void DestroyGameObject(GameObject g)
        {
            if (g.m_Destroying) return;
            var all = new List<GameObject>();
            Collect(g, all);
            foreach (GameObject x in all) x.m_Destroying = true;
            foreach (GameObject x in all)
            {
                foreach (Component c in x.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_EnabledSent && !mb.m_Destroyed)
                    {
                        mb.m_EnabledSent = false;
                        Send(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject x in all)
            {
                foreach (Component c in x.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Awoken && !mb.m_Destroyed) Send(mb, "OnDestroy");
                }
            }
            if (g.m_Transform.m_Parent != null) g.m_Transform.m_Parent.m_Children.Remove(g.m_Transform);
            g.m_Transform.m_Parent = null;
            foreach (GameObject x in all)
            {
                foreach (Component c in x.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) StopCoroutines(mb, null, null);
                    c.m_Destroyed = true;
                }
                x.m_Destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_EnabledSent)
                {
                    mb.m_EnabledSent = false;
                    Send(mb, "OnDisable");
                }
                if (mb.m_Awoken) Send(mb, "OnDestroy");
                StopCoroutines(mb, null, null);
            }
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        static void Compact()
        {
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        // ---------------------------------------------------------------- quit

        internal static void RequestQuit()
        {
            if (QuitRequested || s_QuitPending) return;
            if (s_InFrame) s_QuitPending = true;
            else DoQuit();
        }

        static void DoQuit()
        {
            s_QuitPending = false;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_EnabledSent) Send(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }
    }
}
