using UnityEngine;

// The animator controllers: the player's, whose states carry the game's StateMachineBehaviours and
// whose transitions follow the parameters PlayerDot and the state components write, and the plain
// ones of the spawn capsule and the hearts.
public static class PlayerAnimator
{
    // The race's copies go without the idle, whose behaviour the remote side's PlayerDot never sets up.
    public static RuntimeAnimatorController Build(bool idle = true)
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController { name = "Player" };
        ParticlesBehaviour particles = Behaviour<ParticlesBehaviour>();
        CustomState custom = Behaviour<CustomState>();
        AnimatorState grounded = c.AddState(0, "Grounded", 1f, particles, Behaviour<TransitionToGround>());
        AnimatorState airborne = c.AddState(0, "Airborne", 1f, particles);
        AnimatorState roll = c.AddState(0, "Roll", 0.6f, particles, Behaviour<RollBehaviour>(), Behaviour<RollCharacterSoundBehaviour>());
        AnimatorState dead = c.AddState(0, "Dead", 1f);
        c.AddTransition(grounded, airborne, "OnGround", AnimatorConditionMode.IfNot);
        c.AddTransition(airborne, grounded, "OnGround", AnimatorConditionMode.If, duration: 0.1f);
        c.AddTransition(roll, grounded, null, exitTime: 1f, duration: 0.1f);
        c.AddTransition(dead, grounded, null, exitTime: 1f);
        Custom(c, grounded, "Slide", particles, custom, Behaviour<SlideCharacterSoundBehaviour>());
        // Climbing: hanging from a ledge while Jump is below 0, leaping or falling for one (HangJump) above.
        ClimbCharacterSoundBehaviour climb = Behaviour<ClimbCharacterSoundBehaviour>();
        Custom(c, grounded, "Climb", custom, climb).When("Jump", AnimatorConditionMode.Less, 0f);
        AnimatorState hang = c.AddState(0, "Custom States.HangJump", 1f, custom, climb);
        c.AddTransition(null, hang, "Climb").When("Jump", AnimatorConditionMode.Greater, 0f);
        c.AddTransition(hang, grounded, "Climb", AnimatorConditionMode.IfNot, duration: 0.2f).userNameHash = PlayerDot.HashPara.ttg;
        Custom(c, grounded, "PushPull", custom);
        Custom(c, grounded, "Touch", custom);
        Custom(c, grounded, "Fall", custom);
        if (idle)
            Idle(c, grounded, airborne);
        // The base layer runs the IK pass PlayerIK answers.
        c.layers[0].ikPass = true;
        return c;
    }

    // Standing still (the player waiting in the capsule) enters the "Idle" machine, whose behaviour picks
    // one of its idle variations by IdleInt; each plays once and goes back to the ground, from where the
    // next stillness picks another. Running ends it.
    private static void Idle(RuntimeAnimatorController c, AnimatorState grounded, AnimatorState airborne)
    {
        IdleBehaviour idle = Behaviour<IdleBehaviour>();
        idle.numberOfStates = 3;
        AnimatorState wait = c.AddState(0, "Idle.Idle", 1f, idle);
        c.AddTransition(grounded, wait, "Forward", AnimatorConditionMode.Less, 0.1f);
        c.AddTransition(airborne, wait, "Forward", AnimatorConditionMode.Less, 0.1f);
        c.AddTransition(wait, grounded, "Forward", AnimatorConditionMode.Greater, 0.1f, duration: 0.2f);
        for (int i = 1; i <= idle.numberOfStates; i++)
        {
            AnimatorState variation = c.AddState(0, "Idle.Idle " + i, 2f, idle);
            c.AddTransition(wait, variation, "IdleInt", AnimatorConditionMode.Equals, i);
            c.AddTransition(variation, grounded, "Forward", AnimatorConditionMode.Greater, 0.1f, duration: 0.2f);
            c.AddTransition(variation, grounded, null, exitTime: 1f, duration: 0.2f);
        }
    }

    // A state of the "Custom States" machine, entered from any state while its parameter is on and left
    // for the ground through the transition named TransitionToGround; the entry is returned.
    private static AnimatorTransition Custom(RuntimeAnimatorController c, AnimatorState grounded, string name, params StateMachineBehaviour[] behaviours)
    {
        AnimatorState s = c.AddState(0, "Custom States." + name, 1f, behaviours);
        AnimatorTransition entry = c.AddTransition(null, s, name);
        c.AddTransition(s, grounded, name, AnimatorConditionMode.IfNot, duration: 0.2f).userNameHash = PlayerDot.HashPara.ttg;
        return entry;
    }

    // A controller whose states are only played by name (the capsule's Start and End, the hearts' HeartIdle).
    public static RuntimeAnimatorController Plain(string name, params string[] states)
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController { name = name };
        foreach (string s in states)
            c.AddState(0, s, 1f);
        return c;
    }

    private static T Behaviour<T>() where T : StateMachineBehaviour
    {
        return ScriptableObject.CreateInstance<T>();
    }
}
