using UnityEngine;
using Xunit;

// A wind zone built alone: its forces change on their own time, on a WindController's time and on the
// areas the player passes, and an animated zone raises the player's wind layer while a force blows.
public class WindTests : EngineTest
{
    private Wind wind;

    private static Wind.WindForce Gust(float duration)
    {
        return new Wind.WindForce { name = "Gust", rate = 30f, forceDuration = duration, direction = new Vector3(-30f, 0f, 0f) };
    }

    private static Wind.WindForce Calm()
    {
        return new Wind.WindForce { name = "Calm" };
    }

    private void Build(float waitOnStart, params Wind.WindForce[] forces)
    {
        wind = new GameObject("wind").AddComponent<Wind>();
        wind.waitOnStart = waitOnStart;
        wind.forces = forces;
    }

    private bool Blowing
    {
        get { return wind.GetComponent<ParticleSystem>().isPlaying; }
    }

    private static void Seconds(float s)
    {
        Frames((int)System.Math.Round(s * 60f));
    }

    [Fact]
    public void TheControllerChangesTheForceAfterEachOfItsTimes()
    {
        Engine.Deferred(() =>
        {
            Build(0f, Gust(0f), Calm());
            wind.gameObject.AddComponent<WindController>().forcesTime = new[] { 1f, 0.5f };
        });
        Seconds(0.9f);
        Assert.True(Blowing);
        Seconds(0.2f);
        Assert.False(Blowing);
        Seconds(0.5f);
        Assert.True(Blowing);
    }

    // The start area puts the gust back with its whole time; the gust's earlier timing is dropped.
    [Fact]
    public void PassingTheStartAreaRestartsTheTimedForceInsteadOfAddingATiming()
    {
        IdentifyTrigger start = null;
        Engine.Deferred(() =>
        {
            Build(0f, Gust(1f), Calm());
            start = new GameObject("start").AddComponent<IdentifyTrigger>();
            wind.downArea = start;
        });
        Seconds(0.5f);
        wind.Identify(start, true);
        Seconds(0.7f);
        Assert.True(Blowing);
        Seconds(0.5f);
        Assert.False(Blowing);
        Seconds(1f);
        Assert.False(Blowing);
    }

    // The player waits in the zone through its start delay: no wind yet, then the layer rises with the
    // first gust.
    [Fact]
    public void APlayerInsideBeforeTheStartDelayEndsGetsTheWindLayerWithTheFirstGust()
    {
        Animator anim = null;
        Collider player = null;
        Engine.Deferred(() =>
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            controller.AddState(0, "Run", 1f);
            controller.AddState(1, "Wind", 1f);
            GameObject dot = new GameObject("player");
            dot.SetActive(false);
            anim = dot.AddComponent<Animator>();
            anim.runtimeAnimatorController = controller;
            PlayerDot.instance = dot.AddComponent<PlayerDot>();
            player = new GameObject("capsule").AddComponent<BoxCollider>();
            player.gameObject.layer = Layers.Player;
            Build(0.5f, Gust(0f));
            wind.animateWind = true;
        });
        Messages.Send(wind.gameObject, "OnTriggerEnter", player);
        Seconds(0.3f);
        Assert.Equal(0f, anim.GetLayerWeight(1));
        wind.OnActivatorEnter();
        Seconds(0.4f);
        Assert.Equal(0f, anim.GetLayerWeight(1));
        Seconds(0.5f);
        Assert.Equal(1f, anim.GetLayerWeight(1));
    }
}
