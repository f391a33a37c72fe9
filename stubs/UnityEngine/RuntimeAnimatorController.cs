// Stand-in for UnityEngine.RuntimeAnimatorController: the layers, states and simple transitions the host builds (Unity is absent).
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimatorLayer> layers = new List<AnimatorLayer>();
        internal readonly List<AnimatorTransition> transitions = new List<AnimatorTransition>();
        internal readonly Dictionary<int, float> defaults = new Dictionary<int, float>();

        // The host's side. A name may hold sub-state machines, "Climbing.Climb"; the first state of a layer is its default.
        internal AnimatorState AddState(int layer, string name, float length, params StateMachineBehaviour[] behaviours)
        {
            // Unity's RuntimeAnimatorController has no way to add layers or states at run time, as
            // its states come from a controller asset; here, asking for layer 2 of an empty
            // controller first makes "Base Layer", "Layer 1" and "Layer 2".
            while (layers.Count <= layer)
                layers.Add(new AnimatorLayer { name = layers.Count == 0 ? "Base Layer" : "Layer " + layers.Count, weight = layers.Count == 0 ? 1f : 0f });
            AnimatorLayer l = layers[layer];
            string path = l.name + "." + name;
            // "Base Layer.Idle" has its last dot right after the layer name and gets machine hash
            // 0, while "Base Layer.Climbing.Climb" gets the hash of "Base Layer.Climbing".
            int dot = path.LastIndexOf('.');
            AnimatorState s = new AnimatorState
            {
                layer = layer,
                shortNameHash = Animator.StringToHash(path.Substring(dot + 1)),
                fullPathHash = Animator.StringToHash(path),
                machineHash = dot == l.name.Length ? 0 : Animator.StringToHash(path.Substring(0, dot)),
                length = length,
                behaviours = behaviours
            };
            l.states.Add(s);
            if (l.defaultState == null)
                l.defaultState = s;
            return s;
        }

        // From null is any state. Without a parameter the transition waits only for the exit time; the duration is in seconds.
        internal AnimatorTransition AddTransition(AnimatorState from, AnimatorState to, string parameter, AnimatorConditionMode mode = AnimatorConditionMode.If, float threshold = 0f, float exitTime = -1f, float duration = 0f)
        {
            AnimatorTransition t = new AnimatorTransition
            {
                from = from,
                to = to,
                parameter = parameter == null ? 0 : Animator.StringToHash(parameter),
                hasParameter = parameter != null,
                mode = mode,
                threshold = threshold,
                exitTime = exitTime,
                duration = duration
            };
            transitions.Add(t);
            return t;
        }
    }

    internal class AnimatorLayer
    {
        internal string name;
        internal float weight;
        internal bool ikPass;
        internal AnimatorState defaultState;
        internal readonly List<AnimatorState> states = new List<AnimatorState>();
    }

    internal class AnimatorState
    {
        internal int layer, shortNameHash, fullPathHash, machineHash;
        internal float length;
        internal StateMachineBehaviour[] behaviours;
    }

    internal enum AnimatorConditionMode
    {
        If,
        IfNot,
        Greater,
        Less,
        Equals
    }

    internal class AnimatorTransition
    {
        internal AnimatorState from, to;
        internal int parameter, userNameHash;
        internal bool hasParameter;
        internal AnimatorConditionMode mode;
        internal float threshold, exitTime, duration;
        internal readonly List<AnimatorTransition> conditions = new List<AnimatorTransition>();

        // A further condition that must hold too, as a transition's list of conditions in Unity.
        internal AnimatorTransition When(string parameter, AnimatorConditionMode mode, float threshold = 0f)
        {
            conditions.Add(new AnimatorTransition { parameter = Animator.StringToHash(parameter), hasParameter = true, mode = mode, threshold = threshold });
            return this;
        }
    }
}
