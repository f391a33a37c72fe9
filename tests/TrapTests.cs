/*
 * Drives a Trap built in code frame by frame and checks its height, its gate's animator state and
 * its audio source at set times. Build must run first in each test: it puts a target one unit
 * above the trap, gives the gate Closed, Open and Close states, and picks timings that make each
 * phase land on a known second. Seconds turns a duration into frames, and Height reads the trap's
 * y, which goes from 0 at home to 1 at the target.
 */
using UnityEngine;
using Xunit;

public class TrapTests : EngineTest
{
    private Trap trap;
    private Animator gate;
    private AudioSource source;

    private void Build()
    {
        RuntimeAnimatorController controller = new RuntimeAnimatorController();
        // Closed lasts one second and Open and Close half a second each; the trap is given only
        // Open and Close through animName, and the tests expect Closed before the first opening.
        controller.AddState(0, "Closed", 1f);
        controller.AddState(0, "Open", 0.5f);
        controller.AddState(0, "Close", 0.5f);
        Engine.Deferred(() =>
        {
            GameObject target = new GameObject("target");
            target.transform.position = new Vector3(0f, 1f, 0f);
            gate = new GameObject("gate").AddComponent<Animator>();
            gate.runtimeAnimatorController = controller;
            GameObject go = new GameObject("trap");
            source = go.AddComponent<AudioSource>();
            source.playOnAwake = false;
            trap = go.AddComponent<Trap>();
            trap.target = target.transform;
            // With the target one unit up, the trap moves out in 0.5 s and returns in 1 s. After
            // the 1 s start delay it reaches the target at 1.5 s, starts back at 2.5 s and is home
            // at 3.5 s.
            trap.moveSpeed = 2f;
            trap.returnSpeed = 1f;
            trap.startDelay = 1f;
            trap.activatedTime = 1f;
            trap.deactivatedTime = 1f;
            trap.animGate = gate;
            trap.animName = new[] { "Open", "Close" };
            trap.OpenGroundClip = AudioClip.Blank("open", 0.3f);
            trap.CloseGroundClip = AudioClip.Blank("close", 0.3f);
        });
    }

    private static void Seconds(float s)
    {
        // Rounds to whole frames at 60 a second, so 0.65 s runs 39 frames.
        Frames((int)System.Math.Round(s * 60f));
    }

    private float Height
    {
        get { return trap.transform.position.y; }
    }

    [Fact]
    public void OpensMovesOutWaitsReturnsClosesAndStartsAgain()
    {
        Build();

        Seconds(0.4f);
        Assert.Equal(0f, Height);
        Assert.True(gate.GetCurrentAnimatorStateInfo(0).IsName("Closed"));
        Assert.False(source.isPlaying);

        // Half a second before it moves out the gate opens with the opening sound.
        Seconds(0.2f);
        Assert.Equal(0f, Height);
        Assert.True(gate.GetCurrentAnimatorStateInfo(0).IsName("Open"));
        Assert.True(source.isPlaying);

        // Out at moveSpeed, then held at the target for activatedTime.
        Seconds(0.65f);
        Assert.InRange(Height, 0.4f, 0.6f);
        Seconds(0.5f);
        Assert.Equal(1f, Height, 3);
        Seconds(0.65f);
        Assert.Equal(1f, Height, 3);

        // Back at returnSpeed; the gate closes only on arrival.
        Seconds(0.6f);
        Assert.InRange(Height, 0.4f, 0.6f);
        Assert.True(gate.GetCurrentAnimatorStateInfo(0).IsName("Open"));
        Seconds(0.55f);
        Assert.Equal(0f, Height, 3);
        Assert.True(gate.GetCurrentAnimatorStateInfo(0).IsName("Close"));
        Assert.True(source.isPlaying);

        // deactivatedTime later it opens and goes out again.
        Seconds(0.6f);
        Assert.True(gate.GetCurrentAnimatorStateInfo(0).IsName("Open"));
        Assert.Equal(0f, Height, 3);
        Seconds(0.6f);
        Assert.True(Height > 0.1f);
    }

    // A trap that returns instantly closes as it snaps home and opens again for the next move out.
    [Fact]
    public void ReturningInstantlyClosesTheGateAndOpensItAgain()
    {
        Build();
        trap.returnInstantly = true;
        // 1.7 s is past the 1.5 s arrival at the target, and with returnInstantly the trap is
        // expected to be home already with the gate closing.
        Seconds(1.7f);
        Assert.Equal(0f, Height);
        Assert.True(gate.GetCurrentAnimatorStateInfo(0).IsName("Close"));
        Assert.True(source.isPlaying);

        Seconds(0.5f);
        Assert.True(gate.GetCurrentAnimatorStateInfo(0).IsName("Open"));
        Assert.True(source.isPlaying);
        Seconds(0.6f);
        Assert.True(Height > 0.1f);
    }

    [Fact]
    public void ActivatorToggles()
    {
        Build();
        Seconds(1.2f);
        float stoppedAt = Height;
        Assert.True(stoppedAt > 0f);

        // The first call leaves the trap disabled and frozen at about 0.4. The second call lets it
        // carry on from that height.
        trap.OnActivatorEnter();
        Seconds(1f);
        Assert.False(trap.enabled);
        Assert.Equal(stoppedAt, Height);

        trap.OnActivatorEnter();
        Seconds(0.2f);
        Assert.True(Height > stoppedAt);
    }

    [Fact]
    public void RestartPutsItHomeWithItsFirstDelay()
    {
        Build();
        Seconds(1.2f);

        // The restart takes effect at once, with no frames in between. The trap then waits its
        // full 1 s start delay again, so it is still home at 0.9 s and moving by 1.2 s.
        trap.OnActivatorRestart();
        Assert.Equal(0f, Height);
        Assert.True(trap.enabled);
        Seconds(0.9f);
        Assert.Equal(0f, Height);
        Seconds(0.3f);
        Assert.True(Height > 0f);
    }
}
