// The engine stand-in's own driver: the frame loop, object registry and lifecycle messages that Unity runs (Unity is absent).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    internal interface IEngineUpdate
    {
        void EngineUpdate();
    }

    // A built-in component (Animator, AudioSource...) told when it comes alive on an active object and when it stops.
    internal interface IEngineEnable
    {
        void EngineEnable(bool on);
    }

    internal static class Engine
    {
        internal static float FrameLength = 1f / 60f;
        internal static int frameCount;
        internal static float time, unscaledTime, deltaTime, unscaledDeltaTime, fixedTime, realtime;
        internal static float timeScale = 1f, fixedDeltaTime = 0.02f;
        internal static bool inFixedStep;
        private static float fixedAccumulator;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static int deferDepth;
        private static readonly List<GameObject> deferred = new List<GameObject>();
        internal static bool BuildingAsset;

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null)
                    DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            deferred.Clear();
            deferDepth = 0;
            BuildingAsset = false;
            Coroutines.Clear();
            Invokes.Clear();
            SceneManager.Reset();
            Resources.Reset();
            Input.Reset();
            frameCount = 0;
            time = unscaledTime = deltaTime = unscaledDeltaTime = fixedTime = realtime = fixedAccumulator = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.asset)
                    yield return go;
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c))
                        yield return c;
            }
        }

        internal static IEnumerable<GameObject> DescendantObjects(GameObject root, bool includeInactive)
        {
            if (!includeInactive && !root.activeInHierarchy && !(root.asset && root.ActiveIgnoringAsset))
                yield break;
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject go in DescendantObjects(child.gameObject, includeInactive))
                    yield return go;
        }

        internal static IEnumerable<Component> Descendants(GameObject root, bool includeInactive)
        {
            foreach (GameObject go in DescendantObjects(root, includeInactive))
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed)
                        yield return c;
        }

        // Runs the given code with Awake and OnEnable held back until it ends, as a scene or a prefab copy
        // is wholly deserialized before its scripts wake.
        internal static void Deferred(Action build)
        {
            deferDepth++;
            try
            {
                build();
            }
            finally
            {
                deferDepth--;
            }
            if (deferDepth == 0)
            {
                GameObject[] pending = deferred.ToArray();
                deferred.Clear();
                foreach (GameObject go in pending)
                    if (!go.destroyed && go.activeInHierarchy)
                        Wake(go);
            }
        }

        // Builds an asset (a prefab, a ScriptableObject): objects made here never wake and are not in a scene.
        internal static T BuildAsset<T>(Func<T> build)
        {
            bool before = BuildingAsset;
            BuildingAsset = true;
            deferDepth++;
            try
            {
                return build();
            }
            finally
            {
                deferDepth--;
                BuildingAsset = before;
            }
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null && !(c is IEngineEnable))
                return;
            if (mb != null)
                behaviours.Add(mb);
            GameObject go = c.gameObject;
            if (go.asset)
                return;
            if (deferDepth > 0)
            {
                if (!deferred.Contains(go))
                    deferred.Add(go);
                return;
            }
            if (go.activeInHierarchy && mb != null)
                Wake(mb);
            else if (go.activeInHierarchy)
                Switch(c, true);
        }

        internal static void Behaviours(MonoBehaviour mb)
        {
            behaviours.Add(mb);
        }

        internal static void DeferWake(GameObject go)
        {
            if (!deferred.Contains(go))
                deferred.Add(go);
        }

        private static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && go.activeInHierarchy)
                    Wake(mb);
                else if (mb == null && go.activeInHierarchy)
                    Switch(c, true);
            }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.enabledValue && !mb.onEnableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableSent = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableSent)
                return;
            mb.onEnableSent = false;
            Messages.Call(mb, "OnDisable");
        }

        internal static void HierarchyActiveChanged(GameObject root, bool active)
        {
            if (root.asset)
                return;
            if (deferDepth > 0 && active)
            {
                foreach (GameObject go in DescendantObjects(root, false))
                    DeferWake(go);
                return;
            }
            foreach (GameObject go in DescendantObjects(root, true))
            {
                if (active && !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null)
                        Switch(c, active);
                    if (mb == null || mb.destroyed)
                        continue;
                    if (active)
                        Wake(mb);
                    else
                    {
                        Disable(mb);
                        Coroutines.StopAll(mb);
                    }
                }
            }
        }

        private static void Switch(Component c, bool on)
        {
            IEngineEnable e = c as IEngineEnable;
            Behaviour b = c as Behaviour;
            if (e != null && !c.destroyed && (!on || b == null || b.enabledValue))
                e.EngineEnable(on);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour) && !b.gameObject.asset && b.gameObject.activeInHierarchy && deferDepth == 0)
                Switch(b, b.enabledValue);
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.gameObject.asset || !mb.gameObject.activeInHierarchy || deferDepth > 0)
                return;
            if (mb.enabledValue)
                Wake(mb);
            else
                Disable(mb);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            obj.destroyQueued = true;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    if (!(c is Transform))
                        DestroyComponent(c);
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                go.transform.destroyed = true;
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                    DestroyNow(comp.gameObject);
                else
                    DestroyComponent(comp);
                return;
            }
            obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                if (mb.awoken)
                    Messages.Call(mb, "OnDestroy");
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static void Step()
        {
            frameCount++;
            unscaledDeltaTime = FrameLength;
            deltaTime = FrameLength * timeScale;
            time += deltaTime;
            unscaledTime += FrameLength;
            // Every clock moves by FrameLength per step whatever time really passed, unlike Unity,
            // whose frame times follow the wall clock.
            realtime += FrameLength;

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && !mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Messages.Call(mb, "Start");
                }

            fixedAccumulator += deltaTime;
            // No cap on catch-up steps, unlike Unity, which limits a frame's fixed time: with
            // timeScale 2, deltaTime is about 0.033, so one step runs and about 0.013 carries
            // over, and a large timeScale runs every owed FixedUpdate; a zero fixedDeltaTime runs
            // none.
            while (fixedDeltaTime > 0f && fixedAccumulator >= fixedDeltaTime)
            {
                fixedAccumulator -= fixedDeltaTime;
                fixedTime += fixedDeltaTime;
                inFixedStep = true;
                try
                {
                    CallAll("FixedUpdate");
                    Physics.Simulate(fixedDeltaTime);
                }
                finally
                {
                    inFixedStep = false;
                }
                Coroutines.Resume(Coroutines.Wait.FixedUpdate);
            }

            CallAll("Update");
            Invokes.Run();
            Coroutines.Resume(Coroutines.Wait.Frame);
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components.ToArray())
                {
                    IEngineUpdate u = c as IEngineUpdate;
                    Behaviour b = c as Behaviour;
                    if (u != null && !c.destroyed && (b == null || b.enabledValue))
                        u.EngineUpdate();
                }
            }
            CallAll("LateUpdate");
            Camera.Render();
            Coroutines.Resume(Coroutines.Wait.EndOfFrame);

            // Queued destroys happen after rendering and end-of-frame coroutines, so doomed
            // objects are still present for both; Unity destroys them before rendering.
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                if (destroyQueue[i].Value <= time)
                {
                    Object o = destroyQueue[i].Key;
                    destroyQueue.RemoveAt(i--);
                    DestroyNow(o);
                }
            }
            Input.EndFrame();
            SceneManager.Process();
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled && !mb.gameObject.asset)
                    Messages.Call(mb, message);
        }
    }
}
