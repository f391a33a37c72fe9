/*
 * Runs are started and scenes loaded through the RunTest helpers. Each test then moves the player,
 * taps a screen half or changes platforms, and reads PlayerDot's ground, platform, velocity,
 * energy, immunity and animator values. Several tests turn auto jump off so that the only jumps
 * are the ones their taps make.
 */
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// PlayerDot's rules, driven through PlayerController on the run's scene.
public class PlayerDotTests : RunTest
{
    [Fact]
    public void ItLandsOnThePlatformLineBelowIt()
    {
        StartRun();
        // The player is placed 3.5 above the spawn platform and 1 along it, so it is airborne on
        // the next frame.
        Player.Reposition(SpawnPlatform().transform.position + new Vector3(1f, 3.5f, 0f));
        Frames(1);
        Assert.False(Player.onGround);
        Assert.True(Until(() => Player.onGround, 120));
        Assert.Same(SpawnPlatform(), Player.platform);
        Frames(2);
        // Two more frames let the landing settle on the platform's line, which lies at height 0.
        Assert.Equal(0f, Player.transform.position.y, 3);
    }

    [Fact]
    public void ItJumpsOnlyFromTheGroundOrWithinTheGraceTime()
    {
        StartRun(() => GlobalConfig.SaveAutoJump(false));
        Assert.True(Until(() => Player.onGround, 60));
        // Tap(false) presses the right half, which jumps. The test then waits for the peak, where
        // velocity.y turns negative.
        Tap(false);
        Assert.True(Player.rig.velocity.y > 0f);
        Assert.True(Until(() => Player.rig.velocity.y < 0f, 120));
        // Past the grace time only the energy's double jump lifts it: with the energy spent, a press is refused.
        EnergyBar energy = Player.GetComponent<EnergyBar>();
        // Each Roll spends energy until UseEnergy refuses, so the loop ends with too little energy
        // left for a double jump.
        while (energy.UseEnergy(EnergyBar.EnergyAction.Roll)) { }
        Tap(false);
        Assert.True(Player.rig.velocity.y < 0f);
        // Off the spawn platform's end, with the first module's ground taken away, a press within the grace
        // time still jumps.
        foreach (Platform p in ActiveModules()[0].platforms)
            p.SetActive(false);
        Assert.True(Until(() => Player.onGround, 120));
        Assert.True(Until(() => !Player.onGround, 120));
        Tap(false);
        Assert.True(Player.rig.velocity.y > 0f);
    }

    [Fact]
    public void TheEnergyPaysForOneDoubleJumpInTheAirAndFillsAgain()
    {
        StartRun(() => GlobalConfig.SaveAutoJump(false));
        UILabel count = GameObject.Find("Energy Count").GetComponent<UILabel>();
        Assert.True(Until(() => Player.onGround, 60));
        // The first tap jumps from the ground. The second, made after the peak, is the energy-paid
        // double jump, and the count drops to 6.
        Tap(false);
        Assert.True(Until(() => Player.rig.velocity.y < 0f, 120));
        Tap(false);
        Assert.True(Player.rig.velocity.y > 0f);
        Assert.Equal("6", count.text);
        Assert.True(Until(() => Player.rig.velocity.y < 0f, 120));
        // Energy is left, but this air time has already had its double jump, so the press is
        // refused.
        Tap(false);
        Assert.True(Player.rig.velocity.y < 0f);
        // Once back on the ground, the count refills to 8 within 300 frames.
        Assert.True(Until(() => count.text == "8", 300));
    }

    [Fact]
    public void StandingInTheCapsuleItPlaysRandomIdlesAndItsIKFollowsItsTargets()
    {
        LoadMain();
        Animator anim = Player.GetComponent<Animator>();
        int first = 0;
        // first is assigned inside the condition, so it holds the idle number at the moment both
        // the parameter and the matching "Idle N" state agree.
        Assert.True(Until(() => (first = (int)anim.GetFloat("IdleInt")) > 0 && anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Idle.Idle " + first), 120));
        Assert.True(Until(() => (int)anim.GetFloat("IdleInt") == 0, 300));
        Assert.True(Until(() => (int)anim.GetFloat("IdleInt") > 0, 120));
        // The next pick after the return to 0 differs from the previous one.
        Assert.NotEqual(first, (int)anim.GetFloat("IdleInt"));
        // The IK goals equal the target children's positions exactly, not merely close to them.
        Assert.Equal(Player.transform.Find("Left Foot Target").position, anim.GetIKPosition(AvatarIKGoal.LeftFoot));
        Assert.Equal(Player.transform.Find("Right Hand Target").position, anim.GetIKPosition(AvatarIKGoal.RightHand));
    }

    // With a single idle variation, the next stillness plays that one again.
    [Fact]
    public void WithOneIdleItPlaysThatIdleAgain()
    {
        LoadMain();
        Animator anim = Player.GetComponent<Animator>();
        IdleBehaviour idle = null;
        Assert.True(Until(() => (idle = anim.GetBehaviour<IdleBehaviour>()) != null, 10));
        // With one variation, 1 is the only number a pick can give.
        idle.numberOfStates = 1;
        // The frames run on a task, so that a pick that never ends fails here.
        Task<bool> twice = Task.Run(() => Until(() => (int)anim.GetFloat("IdleInt") == 1, 120)
            && Until(() => (int)anim.GetFloat("IdleInt") == 0, 300)
            && Until(() => (int)anim.GetFloat("IdleInt") == 1, 120));
        // Because && short-circuits, Result is read only after Wait has seen the task finish
        // within 60 seconds.
        Assert.True(twice.Wait(60000) && twice.Result);
        Assert.True(Until(() => anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Idle.Idle 1"), 60));
    }

    [Fact]
    public void ARollMakesItImmuneToAllButFalling()
    {
        StartRun();
        Assert.True(Until(() => Player.onGround, 60));
        // Tap(true) presses the left half, which rolls and shrinks the capsule below its full
        // height.
        Tap(true);
        Assert.True(PlayerDot.IsInmune);
        Assert.True(Player.capsule.height < Player.capsuleHeight);
        // While immune, PlayerKilled(false) leaves the player active. Once the roll ends and the
        // capsule is back to full height, the same call deactivates it.
        Respawn.respawnInstance.PlayerKilled(false);
        Assert.True(Player.activate);
        Assert.True(Until(() => !PlayerDot.IsInmune, 60));
        Assert.Equal(Player.capsuleHeight, Player.capsule.height);
        Respawn.respawnInstance.PlayerKilled(false);
        Assert.False(Player.activate);
    }

    [Fact]
    public void APlatformIsFoundWhereAScreenSegmentCrossesItsLine()
    {
        LoadMain();
        Camera cam = Camera.main;
        Platform spawn = SpawnPlatform();
        // line is half a unit above the spawn platform's position. past is one unit to the right
        // of its line end, where no platform lies.
        Vector3 line = spawn.transform.position + Vector3.up * 0.5f, past = spawn.lineEnd.position + Vector3.right;
        Vector2 hit;
        // The screen segment runs from one unit above line to one unit below it, so it crosses the
        // spawn platform's line. The returned hit is within half a pixel of that line's screen
        // point.
        Assert.Same(spawn, Platform.GetPlatformPlane(cam.WorldToScreenPoint(line + Vector3.up), cam.WorldToScreenPoint(line + Vector3.down), out hit));
        Assert.True((hit - (Vector2)cam.WorldToScreenPoint(line)).magnitude < 0.5f);
        Assert.Null(Platform.GetPlatformPlane(cam.WorldToScreenPoint(past + Vector3.up), cam.WorldToScreenPoint(past + Vector3.down), out hit));
        spawn.SetActive(false);
        // A deactivated platform is no longer found, even where the segment crosses its line.
        Assert.Null(Platform.GetPlatformPlane(cam.WorldToScreenPoint(line + Vector3.up), cam.WorldToScreenPoint(line + Vector3.down), out hit));
    }

    // Off auto jump, at the spawn platform's end the player runs on to the first module's platform, which
    // starts where it ends, at its height.
    [Fact]
    public void WithoutAutoJumpItRunsOnToThePlatformThatStartsWhereItsOwnEnds()
    {
        StartRun(() => GlobalConfig.SaveAutoJump(false));
        float end = SpawnPlatform().lineEnd.position.x;
        // Crossing end + 1 on the ground means the player ran over the gap-free joint instead of
        // falling at the spawn platform's end.
        Assert.True(Until(() => Player.transform.position.x > end + 1f, 300));
        Assert.True(Player.onGround);
        Assert.NotSame(SpawnPlatform(), Player.platform);
        Assert.Equal(0f, Player.transform.position.y, 2);
    }

    [Fact]
    public void TheNearestOfTwoCrossedPlatformsIsFound()
    {
        LoadMain();
        Camera cam = Camera.main;
        Platform spawn = SpawnPlatform();
        // A second platform over the same x range as the spawn platform. The segment below starts
        // two units up, so it crosses both lines, and the expected answer is this platform, the
        // one nearer the segment's start.
        Platform above = Modules.Line(null, spawn.lineOrigin.position.x, spawn.lineEnd.position.x, 1f, null);
        Vector3 at = spawn.transform.position + Vector3.up * 0.5f;
        Vector2 hit;
        Assert.Same(above, Platform.GetPlatformPlane(cam.WorldToScreenPoint(at + Vector3.up * 2f), cam.WorldToScreenPoint(at + Vector3.down), out hit));
    }

    // Running on the ground, the legs' run cycle turns JumpLeg from one foot to the other, so each
    // foot down plays a step.
    [Fact]
    public void RunningTheLegsAlternate()
    {
        StartRun(() => GlobalConfig.SaveAutoJump(false));
        Animator anim = Player.GetComponent<Animator>();
        bool left = false, right = false;
        Assert.True(Until(() => Player.onGround, 60));
        // The flags accumulate across frames: a negative JumpLeg marks one foot, a positive one
        // the other. Until's result is ignored because the next line asserts both flags.
        Until(() => { left |= anim.GetFloat("JumpLeg") < 0f; right |= anim.GetFloat("JumpLeg") > 0f; return left && right; }, 90);
        Assert.True(left && right);
        Assert.True(Player.onGround);
    }
}
