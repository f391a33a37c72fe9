// Stand-in for UnityEngine.Animator (and Avatar, AnimatorStateInfo, AvatarIKGoal): parameters, a current state per layer and its StateMachineBehaviours, run from the host's controller (Unity is absent).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour, IEngineUpdate, IEngineEnable
    {
        private class Layer
        {
            public AnimatorState state, pending;
            public bool entered;
            public float time, pendingTime, pendingDuration, transitionLeft, weight;
            public int transitionName;
        }

        // Play-time state, made afresh for a copy (its owner is not the copy). It comes alive when the engine
        // enables the animator or when a script touches it first, whichever is sooner.
        private class Runtime
        {
            public Animator owner;
            public bool live;
            public RuntimeAnimatorController built;
            public Layer[] layers = new Layer[0];
            public readonly Dictionary<int, float> parameters = new Dictionary<int, float>();
            public readonly HashSet<int> triggers = new HashSet<int>();
            // The behaviours made for this animator: a controller given again gets the same ones back.
            public readonly Dictionary<StateMachineBehaviour, StateMachineBehaviour> made = new Dictionary<StateMachineBehaviour, StateMachineBehaviour>();
            public readonly Dictionary<StateMachineBehaviour, StateMachineBehaviour> behaviours = new Dictionary<StateMachineBehaviour, StateMachineBehaviour>();
            public readonly Vector3[] ikPosition = new Vector3[4];
            public readonly Quaternion[] ikRotation = new Quaternion[4];
            public readonly float[] ikPositionWeight = new float[4], ikRotationWeight = new float[4];
        }

        private RuntimeAnimatorController controller;
        private Runtime runtime;

        public float speed = 1f;
        public Avatar avatar;

        private Runtime Run
        {
            get
            {
                if (runtime == null || runtime.owner != this)
                    runtime = new Runtime { owner = this };
                if (runtime.built != controller)
                    Build(runtime);
                if (!runtime.live && isActiveAndEnabled)
                {
                    runtime.live = true;
                    Restart();
                }
                return runtime;
            }
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                if (Run.live)
                    Restart();
            }
        }

        public bool isInitialized
        {
            get { return controller != null && Run.live; }
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (char c in name)
            {
                crc ^= (byte)c;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        private void Build(Runtime r)
        {
            r.built = controller;
            r.behaviours.Clear();
            r.layers = new Layer[controller == null ? 0 : controller.layers.Count];
            for (int i = 0; i < r.layers.Length; i++)
            {
                r.layers[i] = new Layer();
                foreach (AnimatorState s in controller.layers[i].states)
                    foreach (StateMachineBehaviour b in s.behaviours)
                        if (!r.behaviours.ContainsKey(b))
                            r.behaviours[b] = r.made.ContainsKey(b) ? r.made[b] : r.made[b] = Instantiate(b);
            }
        }

        // The controller's defaults, as Unity resets an animator that is enabled again.
        private void Restart()
        {
            Runtime r = Run;
            r.parameters.Clear();
            r.triggers.Clear();
            if (controller == null)
                return;
            foreach (KeyValuePair<int, float> p in controller.defaults)
                r.parameters[p.Key] = p.Value;
            for (int i = 0; i < r.layers.Length; i++)
                r.layers[i] = new Layer { state = controller.layers[i].defaultState, weight = controller.layers[i].weight };
        }

        void IEngineEnable.EngineEnable(bool on)
        {
            Runtime r = Run;
            if (!on)
                r.live = false;
        }

        void IEngineUpdate.EngineUpdate()
        {
            Runtime r = Run;
            if (!r.live || controller == null)
                return;
            float dt = Time.deltaTime * speed;
            for (int i = 0; i < r.layers.Length; i++)
            {
                Layer l = r.layers[i];
                if (l.pending != null)
                {
                    AnimatorState to = l.pending;
                    l.pending = null;
                    Switch(i, to, l.pendingTime, l.pendingDuration, 0);
                }
                else if (!l.entered && l.state != null)
                    Switch(i, l.state, 0f, 0f, 0);
                else if (l.state != null)
                {
                    l.time += dt;
                    l.transitionLeft -= dt;
                    AnimatorTransition t = l.transitionLeft > 0f ? null : Ready(l);
                    if (t != null)
                    {
                        r.triggers.Remove(t.parameter);
                        foreach (AnimatorTransition c in t.conditions)
                            r.triggers.Remove(c.parameter);
                        Switch(i, t.to, 0f, t.duration, t.userNameHash);
                    }
                }
                if (l.state == null)
                    continue;
                foreach (StateMachineBehaviour b in l.state.behaviours)
                    Safe(() => r.behaviours[b].OnStateUpdate(this, Info(l), i));
                // Only OnAnimatorIK is sent for an IK pass here; Unity also calls OnStateIK on the
                // current state's behaviours during that pass, which this stub never does.
                if (controller.layers[i].ikPass)
                    Messages.Send(gameObject, "OnAnimatorIK", i);
            }
        }

        private AnimatorTransition Ready(Layer l)
        {
            foreach (AnimatorTransition t in controller.transitions)
            {
                if (t.to.layer != l.state.layer || (t.from == null ? t.to == l.state : t.from != l.state))
                    continue;
                if (t.exitTime >= 0f && Info(l).normalizedTime < t.exitTime)
                    continue;
                if (!t.hasParameter)
                {
                    if (t.exitTime >= 0f)
                        return t;
                    continue;
                }
                if (Holds(t) && t.conditions.TrueForAll(Holds))
                    return t;
            }
            return null;
        }

        private bool Holds(AnimatorTransition t)
        {
            float v = Run.triggers.Contains(t.parameter) ? 1f : GetFloat(t.parameter);
            return t.mode == AnimatorConditionMode.If ? v != 0f
                : t.mode == AnimatorConditionMode.IfNot ? v == 0f
                : t.mode == AnimatorConditionMode.Greater ? v > t.threshold
                : t.mode == AnimatorConditionMode.Less ? v < t.threshold
                : v == t.threshold;
        }

        /// <summary>
        /// The new state becomes current as soon as a switch starts, and the old state's
        /// OnStateExit runs at that moment. In Unity the current state info still shows the old
        /// state until the transition ends, and OnStateExit comes at its end. Nothing blends here:
        /// transitionLeft only counts down for IsInTransition and to hold back the next transition.
        /// </summary>
        private void Switch(int index, AnimatorState to, float normalizedTime, float duration, int transitionName)
        {
            Runtime r = Run;
            Layer l = r.layers[index];
            AnimatorState from = l.entered ? l.state : null;
            if (from != null)
            {
                foreach (StateMachineBehaviour b in from.behaviours)
                    Safe(() => r.behaviours[b].OnStateExit(this, Info(l), index));
                if (from.machineHash != to.machineHash && from.machineHash != 0)
                    foreach (StateMachineBehaviour b in from.behaviours)
                        Safe(() => r.behaviours[b].OnStateMachineExit(this, from.machineHash));
            }
            l.state = to;
            l.entered = true;
            l.time = normalizedTime * to.length;
            l.transitionLeft = duration;
            l.transitionName = transitionName;
            if ((from == null || from.machineHash != to.machineHash) && to.machineHash != 0)
                foreach (StateMachineBehaviour b in to.behaviours)
                    Safe(() => r.behaviours[b].OnStateMachineEnter(this, to.machineHash));
            foreach (StateMachineBehaviour b in to.behaviours)
                Safe(() => r.behaviours[b].OnStateEnter(this, Info(l), index));
        }

        private static void Safe(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static AnimatorStateInfo Info(Layer l)
        {
            AnimatorState s = l.state;
            if (s == null)
                return new AnimatorStateInfo();
            return new AnimatorStateInfo
            {
                fullPath = s.fullPathHash,
                shortName = s.shortNameHash,
                stateLength = s.length,
                time = s.length > 0f ? l.time / s.length : 0f
            };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Runtime r = Run;
            return layerIndex < r.layers.Length ? Info(r.layers[layerIndex]) : new AnimatorStateInfo();
        }

        public bool IsInTransition(int layerIndex)
        {
            Runtime r = Run;
            return layerIndex < r.layers.Length && r.layers[layerIndex].transitionLeft > 0f;
        }

        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex)
        {
            return new AnimatorTransitionInfo { userNameHash = IsInTransition(layerIndex) ? Run.layers[layerIndex].transitionName : 0 };
        }

        private void Go(int stateHash, int layer, float normalizedTime, float duration)
        {
            Runtime r = Run;
            for (int i = 0; i < r.layers.Length; i++)
            {
                if (layer >= 0 && i != layer)
                    continue;
                foreach (AnimatorState s in controller.layers[i].states)
                {
                    if (s.shortNameHash != stateHash && s.fullPathHash != stateHash)
                        continue;
                    Layer l = r.layers[i];
                    if (float.IsNegativeInfinity(normalizedTime) && duration == 0f && l.pending == null && l.entered && l.state == s)
                        return;
                    l.pending = s;
                    l.pendingTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
                    l.pendingDuration = duration;
                    return;
                }
            }
            Debug.LogError("Animator.GotoState: State could not be found");
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Go(stateNameHash, layer, normalizedTime, 0f);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            int hash = StringToHash(stateName);
            Runtime r = Run;
            int li = layer < 0 ? 0 : layer;
            float length = li < r.layers.Length && r.layers[li].state != null ? r.layers[li].state.length : 0f;
            Go(hash, layer, float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset, normalizedTransitionDuration * length);
        }

        /// <summary>
        /// fixedTimeOffset is ignored here and the state starts from its beginning, whereas Unity
        /// starts it that many seconds in.
        /// </summary>
        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            Go(stateHashName, layer, 0f, fixedTransitionDuration);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            Runtime r = Run;
            if (layerIndex < r.layers.Length)
                r.layers[layerIndex].weight = weight;
        }

        public float GetLayerWeight(int layerIndex)
        {
            Runtime r = Run;
            return layerIndex < r.layers.Length ? r.layers[layerIndex].weight : 0f;
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (StateMachineBehaviour b in Run.behaviours.Values)
                if (b is T)
                    return (T)b;
            return null;
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            List<T> found = new List<T>();
            foreach (StateMachineBehaviour b in Run.behaviours.Values)
                if (b is T)
                    found.Add((T)b);
            return found.ToArray();
        }

        public void SetFloat(int id, float value)
        {
            Run.parameters[id] = value;
        }

        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            SetFloat(StringToHash(name), value, dampTime, deltaTime);
        }

        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(id);
            SetFloat(id, dampTime > 0f ? Mathf.Lerp(current, value, Mathf.Clamp01(deltaTime / dampTime)) : value);
        }

        public float GetFloat(string name)
        {
            return GetFloat(StringToHash(name));
        }

        public float GetFloat(int id)
        {
            float v;
            return Run.parameters.TryGetValue(id, out v) ? v : 0f;
        }

        public void SetBool(int id, bool value)
        {
            SetFloat(id, value ? 1f : 0f);
        }

        public bool GetBool(int id)
        {
            return GetFloat(id) != 0f;
        }

        public void SetInteger(string name, int value)
        {
            SetFloat(StringToHash(name), value);
        }

        public void SetInteger(int id, int value)
        {
            SetFloat(id, value);
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            Run.triggers.Add(id);
        }

        public void ResetTrigger(int id)
        {
            Run.triggers.Remove(id);
        }

        /// <summary>
        /// IK goals are only stored and read back here; no bone moves, while Unity applies them to
        /// a humanoid during the IK pass.
        /// </summary>
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
        {
            Run.ikPosition[(int)goal] = goalPosition;
        }

        public Vector3 GetIKPosition(AvatarIKGoal goal)
        {
            return Run.ikPosition[(int)goal];
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value)
        {
            Run.ikPositionWeight[(int)goal] = value;
        }

        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation)
        {
            Run.ikRotation[(int)goal] = goalRotation;
        }

        public void SetIKRotationWeight(AvatarIKGoal goal, float value)
        {
            Run.ikRotationWeight[(int)goal] = value;
        }
    }

    public struct AnimatorStateInfo
    {
        internal int fullPath, shortName;
        internal float stateLength, time;

        public int shortNameHash
        {
            get { return shortName; }
        }

        public float normalizedTime
        {
            get { return time; }
        }

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == fullPath || hash == shortName;
        }
    }

    public struct AnimatorTransitionInfo
    {
        public int userNameHash { get; internal set; }
    }

    public enum AvatarIKGoal
    {
        LeftFoot = 0,
        RightFoot = 1,
        LeftHand = 2,
        RightHand = 3
    }

    public class Avatar : Object
    {
    }
}
