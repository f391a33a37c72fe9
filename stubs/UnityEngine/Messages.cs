// The engine stand-in's message sending: Unity calls scripts' methods by name through reflection (Unity is absent).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        private static MethodInfo[] Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] found;
            if (cache.TryGetValue(key, out found))
                return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        list.Add(m);
            found = list.ToArray();
            cache[key] = found;
            return found;
        }

        private static MethodInfo Pick(MethodInfo[] methods, object value)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    if (none == null)
                        none = m;
                }
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
                    return m;
            }
            return none;
        }

        // Calls the method and returns what it returned; an exception is logged, as Unity logs and goes on.
        internal static object Invoke(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = Pick(Find(target.GetType(), name), value);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static bool Has(MonoBehaviour target, string name)
        {
            return Find(target.GetType(), name).Length > 0;
        }

        // A lifecycle or event message: a method returning IEnumerator runs as a coroutine.
        internal static void Call(MonoBehaviour target, string name, object value = null)
        {
            if (!Has(target, name))
                return;
            object r = Invoke(target, name, value);
            IEnumerator routine = r as IEnumerator;
            if (routine != null)
                Coroutines.Start(target, routine);
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            if (go.destroyed || !go.activeInHierarchy)
                return false;
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || Pick(Find(mb.GetType(), name), value) == null)
                    continue;
                any = true;
                Call(mb, name, value);
            }
            return any;
        }
    }

    internal static class Invokes
    {
        private class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public float repeat;
        }

        private static readonly List<Entry> entries = new List<Entry>();

        internal static void Clear()
        {
            entries.Clear();
        }

        internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            entries.Add(new Entry { owner = owner, method = method, at = Time.time + delay, repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            entries.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static void Run()
        {
            foreach (Entry e in entries.ToArray())
            {
                if (!entries.Contains(e) || e.at > Time.time)
                    continue;
                if (e.owner.destroyed)
                {
                    entries.Remove(e);
                    continue;
                }
                if (e.repeat > 0f)
                    e.at += e.repeat;
                else
                    entries.Remove(e);
                Messages.Call(e.owner, e.method);
            }
        }
    }

    internal static class Coroutines
    {
        internal enum Wait
        {
            Frame,
            FixedUpdate,
            EndOfFrame
        }

        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear()
        {
            running.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Add(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine handle)
        {
            if (handle != null && handle.owner == (object)owner)
                Finish(handle);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner)
                    Finish(co);
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            co.stack.Clear();
            running.Remove(co);
        }

        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack[co.stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done)
                    return;
                if (!moved)
                {
                    co.stack.RemoveAt(co.stack.Count - 1);
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                co.waitingOn = current;
                if (current is WaitForSeconds)
                    co.waitUntil = Time.time + ((WaitForSeconds)current).seconds;
                else if (current is CustomYieldInstruction)
                {
                    if (!((CustomYieldInstruction)current).keepWaiting)
                    {
                        co.waitingOn = null;
                        co.waitFrame = Time.frameCount + 1;
                    }
                }
                else if (current is IEnumerator)
                {
                    co.stack.Add((IEnumerator)current);
                    continue;
                }
                else if (!(current is WaitForFixedUpdate || current is WaitForEndOfFrame || current is Coroutine || current is AsyncOperation))
                {
                    co.waitingOn = null;
                    co.waitFrame = Time.frameCount + 1;
                }
                return;
            }
        }

        private static bool Ready(Coroutine co, Wait stage)
        {
            object w = co.waitingOn;
            if (w is WaitForFixedUpdate)
                return stage == Wait.FixedUpdate;
            if (w is WaitForEndOfFrame)
                return stage == Wait.EndOfFrame;
            if (stage != Wait.Frame)
                return false;
            if (w == null)
                return Time.frameCount >= co.waitFrame;
            if (w is WaitForSeconds)
                return Time.time >= co.waitUntil;
            if (w is CustomYieldInstruction)
                return !((CustomYieldInstruction)w).keepWaiting;
            if (w is Coroutine)
                return ((Coroutine)w).done;
            if (w is AsyncOperation)
                return ((AsyncOperation)w).isDone;
            return true;
        }

        internal static void Resume(Wait stage)
        {
            foreach (Coroutine co in running.ToArray())
            {
                // Coroutines of an inactive object are only skipped here and resume once it is
                // active again, unlike Unity, which stops them when the object is deactivated.
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                    continue;
                if (Ready(co, stage))
                    Advance(co);
            }
        }
    }
}
