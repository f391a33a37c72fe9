using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The scenery behind the track: boats from the "Boat 1".."Boat 4" pools sail along the river, only
// appearing out of view, and go back to their pool past its end, as clouds do from theirs; the player's steps raise the dust of
// the platform's material; the title plays its animations now and then.
public class SceneryTests : RunTest
{
    private static Boat[] Boats()
    {
        return Object.FindObjectsOfType<Boat>().Where(b => b.transform.parent.name == "Boat Spawner").ToArray();
    }

    [Fact]
    public void BoatsSailAlongTheRiverAndGoBackToTheirPool()
    {
        LoadMain();
        Frames(70);
        Boat[] boats = Boats();
        Assert.NotEmpty(boats);
        Assert.All(boats, b => Assert.Matches("^Boat [1-4]", b.name));
        Camera cam = Camera.main;
        Assert.All(boats, b => Assert.False(new Rect(0, 0, Screen.width, Screen.height).Contains(cam.WorldToScreenPoint(b.transform.position))));
        Transform spawner = GameObject.Find("Boat Spawner").transform;
        Boat first = boats[0];
        float x = spawner.InverseTransformPoint(first.transform.position).x;
        Frames(60);
        Assert.True(spawner.InverseTransformPoint(first.transform.position).x > x);
        Assert.True(Until(() => !first.gameObject.activeSelf, 60 * 200));
    }

    // The boat spawners share one pool: one that goes leaves it to the others.
    [Fact]
    public void BoatsSailOnWhenAnotherSpawnerIsDestroyed()
    {
        LoadMain();
        Object.Destroy(Object.Instantiate(GameObject.Find("Boat Spawner")));
        Frames(70);
        Assert.NotEmpty(Boats());
    }

    // The first scene gets no OnLevelWasLoaded: its clouds spawner starts the clouds' pool itself.
    [Fact]
    public void TheFirstScenesCloudsSpawnerStartsItsPool()
    {
        Scenes.RegisterScenery();
        CloudsSpawner clouds = null;
        Engine.Deferred(() =>
        {
            clouds = Scenes.Spawner<CloudsSpawner>("Clouds Spawner", null, 60f, 4f);
            clouds.resourcesNames = new[] { "Cloud 1" };
            clouds.maxBoats = 6;
            clouds.preWarm = true;
        });
        Frames(1);
        Assert.NotEmpty(clouds.GetComponentsInChildren<Boat>());
    }

    [Fact]
    public void RunningRaisesThePlatformsDustAndLandingABurst()
    {
        StartRun();
        Assert.True(Until(() => Player.onGround && Player.platform != null, 120));
        Frames(10);
        GameObject run = GameObject.Find("Run Dust(Clone)");
        Assert.NotNull(run);
        Assert.True(run.GetComponent<ParticleSystem>().emission.enabled);
        Assert.True(Until(() => !Player.onGround, 600));
        Assert.True(Until(() => Player.onGround, 600));
        Frames(1);
        ParticleSystem land = GameObject.Find("Land Dust(Clone)").GetComponent<ParticleSystem>();
        Assert.True(land.isPlaying);
        Assert.True((land.transform.position - Player.transform.position).magnitude < 0.5f);
    }

    [Fact]
    public void TheTitlePlaysItsAnimations()
    {
        LoadMain();
        Animator title = GameObject.Find("Title").GetComponent<Animator>();
        Assert.True(Until(() => title.GetCurrentAnimatorStateInfo(0).IsName("Title 0"), 30));
        Assert.True(Until(() => title.GetCurrentAnimatorStateInfo(0).IsName("Title Idle"), 90));
    }
}
