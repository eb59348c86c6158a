// Stand-in for Unity's player loop (not Unity API: the host calls it). Engine.Frame runs one frame of a given
// length: time, pending Starts, Updates, coroutines, Animators, the physics step, OnGUI, end-of-frame
// coroutines and the frame's destroys. It also sends Unity's messages (Awake, OnEnable, OnDisable, OnDestroy,
// OnApplicationQuit...) to the scripts' own methods by name, private ones included, and
// logs an exception thrown by a script instead of stopping, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static List<GameObject> roots = new List<GameObject>();
        private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static List<Collider2D> colliders = new List<Collider2D>();
        private static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        private static List<Animator> animators = new List<Animator>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<(Object target, float time)> toDestroy = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Moves on each time a component is added or the tree changes (cached lookups check it).</summary>
        internal static int HierarchyVersion;

        /// <summary>Exceptions the scripts threw (each also logged), so that a host or test can see them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>The objects at the top of the scene's tree, in order.</summary>
        public static IReadOnlyList<GameObject> Roots { get { return roots; } }

        internal static IEnumerable<Collider2D> Colliders()
        {
            foreach (var c in colliders)
            {
                if (!c.destroyed)
                    yield return c;
            }
        }

        internal static IEnumerable<Rigidbody2D> Bodies()
        {
            foreach (var b in bodies)
            {
                if (!b.destroyed)
                    yield return b;
            }
        }

        internal static void AddRoot(GameObject go)
        {
            roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static int RootIndex(GameObject go)
        {
            return roots.IndexOf(go);
        }

        internal static void Register(Component c)
        {
            HierarchyVersion++;
            if (c is MonoBehaviour mb)
                behaviours.Add(mb);
            else if (c is Collider2D collider)
                colliders.Add(collider);
            else if (c is Rigidbody2D body)
                bodies.Add(body);
            else if (c is Animator animator)
                animators.Add(animator);
        }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float deltaTime)
        {
            // Every clock here moves on by the length passed in, so realtimeSinceStartup is
            // simulated time and unscaled time always equals scaled time; in Unity
            // realtimeSinceStartup follows the real clock and scaled time follows Time.timeScale.
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.unscaledDeltaTime = deltaTime;
            Time.time += deltaTime;
            Time.unscaledTime += deltaTime;
            Time.realtimeSinceStartup += deltaTime;

            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.onEnabled && !mb.started)
                {
                    mb.started = true;
                    if (Call(mb, "Start", null) is IEnumerator routine && mb.isActiveAndEnabled)
                        mb.StartCoroutine(routine);
                }
            }
            // Only Update is sent in this pass; this stub sends no FixedUpdate and no LateUpdate,
            // while Unity sends FixedUpdate ahead of Update, once per fixed step that is due, and
            // LateUpdate after it.
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.onEnabled && mb.started)
                    Call(mb, "Update", null);
            }
            RunCoroutines(false);
            foreach (var animator in animators.ToArray())
            {
                if (animator.isActiveAndEnabled)
                    animator.Tick(deltaTime);
            }
            // Physics moves one step covering the whole frame length, after Update and the
            // coroutines; Unity steps physics at its fixed timestep, zero or more times per frame,
            // ahead of Update.
            Physics2D.Step(deltaTime);
            GUI.BeginFrame();
            // OnGUI is sent once per frame here; Unity sends it at least twice per frame, once for
            // each GUI event such as Layout and Repaint.
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.onEnabled && mb.started)
                    Call(mb, "OnGUI", null);
            }
            RunCoroutines(true);

            // Destroys queued through DestroyLater are carried out only here, after OnGUI and the
            // end-of-frame coroutines, so those still reach objects whose time came during this
            // frame; Unity carries out such destroys after the frame's Update loop, before
            // rendering.
            var due = toDestroy.FindAll(d => d.time <= Time.time);
            toDestroy.RemoveAll(d => d.time <= Time.time);
            foreach (var d in due)
                DestroyNow(d.target);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            animators.RemoveAll(a => a.destroyed);
            coroutines.RemoveAll(c => c.finished);
        }

        /// <summary>The application quits: OnApplicationQuit to every active script, then PlayerPrefs saved.</summary>
        public static void Quit()
        {
            SendToActive("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        private static void SendToActive(string message, object argument)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                    Call(mb, message, argument);
            }
        }

        /// <summary>Destroys every object and starts the clock again: a new, empty scene.</summary>
        public static void Reset()
        {
            foreach (var go in roots.ToArray())
                DestroyNow(go);
            roots = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            colliders = new List<Collider2D>();
            bodies = new List<Rigidbody2D>();
            animators = new List<Animator>();
            coroutines = new List<Coroutine>();
            toDestroy = new List<(Object, float)>();
            Physics2D.Reset();
            Exceptions.Clear();
            Time.frameCount = 0;
            Time.time = Time.unscaledTime = Time.realtimeSinceStartup = 0f;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
        }

        #region Messages

        private static MethodInfo FindMethod(Type type, string name, int argumentCount)
        {
            var key = (type, name, argumentCount);
            lock (methods)
            {
                if (methods.TryGetValue(key, out var found))
                    return found;
                MethodInfo method = null;
                for (Type t = type; t != null && method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethod && m.GetParameters().Length == argumentCount)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                return methods[key] = method;
            }
        }

        /// <summary>Calls the script's method of that name (with the argument when it takes one); null when it has none.</summary>
        internal static object Call(MonoBehaviour mb, string name, object argument)
        {
            MethodInfo method = argument != null ? FindMethod(mb.GetType(), name, 1) : null;
            object[] args = null;
            if (method != null)
                args = new[] { argument };
            else
                method = FindMethod(mb.GetType(), name, 0);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Report(e);
            }
            return null;
        }

        private static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        /// <summary>Unity's SendMessage: every script on the active object that has the method gets it.</summary>
        internal static void SendMessage(GameObject go, string name, object argument)
        {
            if (go == null || !go.activeInHierarchy)
                return;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                    Call(mb, name, argument);
            }
        }

        #endregion

        #region Lifecycle

        /// <summary>A component added to an active object: Awake, then OnEnable when enabled.</summary>
        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable", null);
            }
        }

        /// <summary>The object became active in the hierarchy: its scripts and those below it wake.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                    return;
                Wake(c);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.active && go.activeInHierarchy)
                    Activate(child.gameObject);
            }
        }

        /// <summary>The object stopped being active in the hierarchy: OnDisable, and its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null);
                    if (mb.onEnabled)
                    {
                        mb.onEnabled = false;
                        Call(mb, "OnDisable", null);
                    }
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.active)
                    Deactivate(child.gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy)
                return;
            if (mb.enabled && !mb.onEnabled)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable", null);
            }
            else if (!mb.enabled && mb.onEnabled)
            {
                mb.onEnabled = false;
                Call(mb, "OnDisable", null);
            }
        }

        internal static void DestroyLater(Object target, float delay)
        {
            toDestroy.Add((target, Time.time + delay));
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed)
                return;
            HierarchyVersion++;
            if (target is GameObject go)
            {
                if (go.activeInHierarchy)
                    Deactivate(go);
                DestroyTree(go);
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                else
                    roots.Remove(go);
            }
            else if (target is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted: destroy its GameObject.");
            }
            else if (target is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null);
                    if (mb.onEnabled)
                    {
                        mb.onEnabled = false;
                        Call(mb, "OnDisable", null);
                    }
                    if (mb.awoken)
                        Call(mb, "OnDestroy", null);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                target.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken)
                    Call(mb, "OnDestroy", null);
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
        {
            var co = new Coroutine { routine = routine, owner = owner, parent = parent, nested = parent != null };
            coroutines.Add(co);
            if (parent != null)
                parent.waitingOn = co;
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (co.finished)
                return;
            if (!more)
            {
                co.finished = true;
                var parent = co.parent;
                if (parent != null && !parent.finished && parent.waitingOn == co)
                {
                    parent.waitingOn = null;
                    Step(parent);
                }
                return;
            }
            Wait(co, co.routine.Current);
        }

        private static void Wait(Coroutine co, object yielded)
        {
            co.resumeFrame = Time.frameCount + 1;
            co.resumeTime = 0f;
            co.custom = null;
            co.operation = null;
            co.endOfFrame = false;
            // No case here matches a yielded WaitForFixedUpdate, so the coroutine resumes next
            // frame as after a null yield; Unity resumes it after the next fixed physics step.
            switch (yielded)
            {
                case WaitForSeconds wait:
                    co.resumeTime = Time.time + wait.seconds;
                    break;
                case WaitForEndOfFrame _:
                    co.endOfFrame = true;
                    co.endOfFrameFrame = Time.frameCount;
                    break;
                case Coroutine other:
                    if (!other.finished)
                    {
                        other.parent = co;
                        co.waitingOn = other;
                    }
                    break;
                case AsyncOperation operation:
                    co.operation = operation;
                    break;
                case CustomYieldInstruction custom:
                    // asked at once, as Unity does: one that need not wait goes on in this frame
                    co.custom = custom;
                    if (!custom.keepWaiting)
                        Step(co);
                    break;
                case IEnumerator nested:
                    StartCoroutine(co.owner, nested, co);
                    break;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.finished || co.waitingOn != null || co.endOfFrame != endOfFrame)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.finished = true;
                    continue;
                }
                if (endOfFrame)
                {
                    if (co.endOfFrameFrame > Time.frameCount)
                        continue;
                    co.endOfFrame = false;
                    Step(co);
                    continue;
                }
                if (Time.frameCount < co.resumeFrame || Time.time < co.resumeTime)
                    continue;
                if (co.operation != null && !co.operation.isDone)
                    continue;
                if (co.custom != null)
                {
                    bool keepWaiting;
                    try
                    {
                        keepWaiting = co.custom.keepWaiting;
                    }
                    catch (Exception e)
                    {
                        Report(e);
                        co.finished = true;
                        continue;
                    }
                    if (keepWaiting)
                        continue;
                }
                Step(co);
            }
        }

        internal static void Kill(Coroutine co)
        {
            co.finished = true;
            if (co.waitingOn != null && co.waitingOn.nested)
                Kill(co.waitingOn);
        }

        /// <summary>Stops the script's coroutines: the one running that routine, or all when routine is null.</summary>
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.owner == owner && !co.finished && (routine == null || co.routine == routine))
                    Kill(co);
            }
        }

        #endregion
    }
}
