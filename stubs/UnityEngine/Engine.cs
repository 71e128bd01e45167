// Stand-in for Unity's engine loop (not part of Unity's API): the world of objects, messages, coroutines,
// the frame, destroys and scene loads. The host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const int DONT_DESTROY_SCENE = -1;
        internal const int TEMPLATE_SCENE = -2;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<SceneManagement.LoadOperation> loads = new List<SceneManagement.LoadOperation>();
        internal static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int activeScene;
        internal static int buildingScene = int.MinValue;
        internal static bool loadingTemplate;
        internal static int frameCount;
        internal static float unscaledTime;
        static float fixedAccumulator;
        static int serial;
        static int deferDepth;
        static readonly List<GameObject> deferred = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static int NewObjectScene()
        {
            if (loadingTemplate) { return TEMPLATE_SCENE; }
            return buildingScene != int.MinValue ? buildingScene : activeScene;
        }

        internal static void Reset()
        {
            foreach (var root in roots.ToArray()) { DestroyNow(root); }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            loads.Clear();
            builders.Clear();
            activeScene = 0;
            frameCount = 0;
            unscaledTime = 0f;
            fixedAccumulator = 0f;
            Time.Reset();
        }

        // ---- messages -------------------------------------------------------------------------

        static MethodInfo Method(Type in_type, string in_name)
        {
            if (methods.TryGetValue((in_type, in_name), out var found)) { return found; }
            MethodInfo m = null;
            for (var t = in_type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == in_name && x.GetParameters().Length <= 1);
            }
            methods[(in_type, in_name)] = m;
            return m;
        }

        /// <summary>Calls a message method by name; an exception is logged and recorded, as Unity does.</summary>
        internal static void Send(MonoBehaviour in_b, string in_name, object in_arg = null)
        {
            var m = Method(in_b.GetType(), in_name);
            if (m == null) { return; }
            try
            {
                object result = m.Invoke(in_b, m.GetParameters().Length == 1 ? new[] { in_arg } : null);
                if (result is IEnumerator routine) { in_b.StartCoroutine(routine); }
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception in_e)
        {
            Host.errors.Add(in_e);
            Console.Error.WriteLine(in_e);
        }

        // ---- registration and activation ----------------------------------------------------

        internal static void Register(Component in_c)
        {
            if (in_c is MonoBehaviour mb)
            {
                mb.serial = ++serial;
                var attr = mb.GetType().GetCustomAttribute<DefaultExecutionOrder>(true);
                mb.order = attr == null ? 0 : attr.order;
                int i = behaviours.Count;
                while (i > 0 && behaviours[i - 1].order > mb.order) { i--; }
                behaviours.Insert(i, mb);
            }
            Refresh(in_c.gameObject);
        }

        internal static void BeginDefer() { deferDepth++; }

        internal static void EndDefer()
        {
            if (--deferDepth > 0) { return; }
            var list = new List<MonoBehaviour>();
            foreach (var go in deferred.Distinct().ToArray()) { CollectBehaviours(go.transform, list); }
            deferred.Clear();
            foreach (var mb in list.Distinct().OrderBy(b => b.order).ThenBy(b => b.serial)) { RefreshBehaviour(mb); }
        }

        static void CollectBehaviours(Transform in_t, List<MonoBehaviour> in_list)
        {
            foreach (var c in in_t.gameObject.components) { if (c is MonoBehaviour mb) { in_list.Add(mb); } }
            foreach (var child in in_t.children) { CollectBehaviours(child, in_list); }
        }

        /// <summary>Brings the messages of an object and its descendants in line with their activation.</summary>
        internal static void Refresh(GameObject in_go)
        {
            if (deferDepth > 0) { deferred.Add(in_go); return; }
            var list = new List<MonoBehaviour>();
            CollectBehaviours(in_go.transform, list);
            foreach (var mb in list) { RefreshBehaviour(mb); }
        }

        internal static void RefreshBehaviour(MonoBehaviour in_b)
        {
            if (deferDepth > 0) { deferred.Add(in_b.gameObject); return; }
            if (in_b.destroyed || !in_b.gameObject.InWorld) { return; }
            bool active = in_b.gameObject.activeInHierarchy;
            if (active && !in_b.awoken)
            {
                in_b.awoken = true;
                Send(in_b, "Awake");
                if (in_b.destroyed) { return; }
            }
            bool shouldLive = active && in_b.enabled && in_b.awoken;
            if (shouldLive && !in_b.live)
            {
                in_b.live = true;
                Send(in_b, "OnEnable");
            }
            else if (!shouldLive && in_b.live)
            {
                in_b.live = false;
                Send(in_b, "OnDisable");
            }
            if (!active) { StopCoroutines(in_b); }
        }

        // ---- lookup -----------------------------------------------------------------------------

        /// <summary>Visits the active objects of the loaded scenes depth first until the visitor returns false.</summary>
        internal static bool Walk(Func<GameObject, bool> in_visit)
        {
            foreach (var root in roots.ToArray())
            {
                if (!Walk(root, in_visit)) { return false; }
            }
            return true;
        }

        static bool Walk(GameObject in_go, Func<GameObject, bool> in_visit)
        {
            if (in_go.destroyed || !in_go.activeSelf) { return true; }
            if (!in_visit(in_go)) { return false; }
            foreach (var child in in_go.transform.children.ToArray())
            {
                if (!Walk(child.gameObject, in_visit)) { return false; }
            }
            return true;
        }

        internal static GameObject Find(string in_name)
        {
            string path = in_name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            GameObject found = null;
            Walk(go =>
            {
                if (go.name != first) { return true; }
                if (slash < 0) { found = go; return false; }
                var t = go.transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) { found = t.gameObject; return false; }
                return true;
            });
            return found;
        }

        // ---- coroutines -----------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour in_owner, IEnumerator in_routine)
        {
            var co = new Coroutine(in_owner);
            co.stack.Push(in_routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour in_owner)
        {
            foreach (var co in coroutines) { if (co.owner == in_owner) { co.done = true; } }
        }

        static void Step(Coroutine in_co)
        {
            in_co.lastFrame = frameCount;
            in_co.waitFor = null;
            while (!in_co.done)
            {
                if (in_co.stack.Count == 0) { in_co.done = true; return; }
                var top = in_co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); in_co.done = true; return; }
                if (!moved) { in_co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { in_co.stack.Push(nested); continue; }
                if (y is WaitForSeconds wait) { in_co.resumeAt = Time.time + wait.seconds; }
                in_co.waitFor = y;
                return;
            }
        }

        static bool Ready(Coroutine in_co)
        {
            switch (in_co.waitFor)
            {
                case WaitForSeconds _: return Time.time >= in_co.resumeAt - 1e-5f;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.done;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.lastFrame == frameCount) { continue; }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) { Step(co); }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destroy ----------------------------------------------------------------------------

        internal static void DestroyNow(Object in_o)
        {
            if (in_o.destroyed) { return; }
            if (in_o is GameObject go)
            {
                var list = new List<MonoBehaviour>();
                CollectBehaviours(go.transform, list);
                foreach (var mb in list)
                {
                    // Live behaviours get only OnDisable before they are marked destroyed.
                    // DestroyNow sends no OnDestroy, whereas Unity calls OnDestroy on destroyed
                    // scripts that had been awoken.
                    if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                }
                MarkDestroyed(go.transform);
                if (go.transform.parentTransform != null) { go.transform.parentTransform.children.Remove(go.transform); }
                else { roots.Remove(go); }
            }
            else if (in_o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b) { behaviours.Remove(b); StopCoroutines(b); }
            }
            else { in_o.destroyed = true; }
        }

        static void MarkDestroyed(Transform in_t)
        {
            in_t.gameObject.destroyed = true;
            foreach (var c in in_t.gameObject.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) { behaviours.Remove(mb); StopCoroutines(mb); }
            }
            foreach (var child in in_t.children) { MarkDestroyed(child); }
        }

        static bool PendingDestroy(Component in_c)
        {
            if (pendingDestroy.Count == 0) { return false; }
            if (pendingDestroy.Contains(in_c)) { return true; }
            for (var t = in_c.transform; t != null; t = t.parentTransform)
            {
                if (pendingDestroy.Contains(t.gameObject)) { return true; }
            }
            return false;
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) { DestroyNow(o); }
            }
        }

        // ---- scenes -----------------------------------------------------------------------------

        /// <summary>Builds a scene: a single load first destroys every root not kept by DontDestroyOnLoad.</summary>
        internal static void LoadScene(int in_index, bool in_additive)
        {
            if (!in_additive)
            {
                foreach (var root in roots.ToArray())
                {
                    if (root.scene != DONT_DESTROY_SCENE) { DestroyNow(root); }
                }
                activeScene = in_index;
            }
            if (!builders.TryGetValue(in_index, out var build)) { return; }
            int previous = buildingScene;
            buildingScene = in_index;
            BeginDefer();
            try { build(); }
            finally
            {
                buildingScene = previous;
                EndDefer();
            }
        }

        static void RunLoads()
        {
            foreach (var op in loads.ToArray())
            {
                if (op.framesWaited++ == 0) { op.progressValue = 0.9f; }
                if (op.allowSceneActivation && op.framesWaited > 1)
                {
                    loads.Remove(op);
                    LoadScene(op.sceneIndex, op.additive);
                    op.progressValue = 1f;
                    op.done = true;
                }
            }
        }

        // ---- the frame --------------------------------------------------------------------------

        static void RunMessage(string in_name)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.live || mb.destroyed || PendingDestroy(mb)) { continue; }
                if (!mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                    if (!mb.live || mb.destroyed) { continue; }
                }
                if (in_name != null) { Send(mb, in_name); }
            }
        }

        internal static void Frame(float in_dt)
        {
            frameCount++;
            Input.BeginFrame();
            unscaledTime += in_dt;
            Time.unscaledDeltaTime = in_dt;
            RunMessage(null);
            fixedAccumulator += in_dt * Time.timeScale;
            // Unlike Unity, in_dt is not capped by a maximum delta time, so one long frame runs
            // every FixedUpdate step that fits: 0.1 seconds at a fixed step of 0.02 gives 5 steps.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                RunMessage("FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = in_dt * Time.timeScale;
            Time.time += Time.deltaTime;
            RunMessage("Update");
            RunCoroutines();
            Camera.RenderPass();
            // Objects destroyed during this frame are still in the world during Camera.RenderPass,
            // whereas Unity removes them after Update and before rendering. Meanwhile RunMessage
            // skips them through PendingDestroy.
            FlushDestroys();
            // What a new scene's Awake destroys goes at the end of its first frame, after its Starts, as in Unity.
            RunLoads();
        }
    }
}
