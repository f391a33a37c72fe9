using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The camera rig: the scene's intro flies it in to the menu view, the menu's views turn it around the
// capsule, and a shake jitters the cameras under it and vibrates the phone, then puts them back.
public class CameraTests : RunTest
{
    // Runs the scene's intro fly-through to its end.
    private static void Intro()
    {
        Assert.True(Until(() => !Object.FindObjectOfType<FollowerTime>().enabled, 150));
    }

    [Fact]
    public void TheIntroFliesTheRigToTheMenuViewThenActivatesThePlayer()
    {
        LoadMain();
        Transform rig = Camera.main.transform.parent;
        FollowerTime intro = Object.FindObjectOfType<FollowerTime>();
        Assert.True((rig.position - intro.transform.position).magnitude > 40f);
        Assert.True(Quaternion.Angle(rig.rotation, intro.transform.rotation) > 40f);
        Player.activate = false;
        Frames(110);
        Assert.True(intro.enabled);
        Assert.True((rig.position - intro.transform.position).magnitude < 0.001f);
        Assert.True(Quaternion.Angle(rig.rotation, intro.transform.rotation) < 0.1f);
        Assert.False(Player.activate);
        Intro();
        Assert.True(Player.activate);
    }

    // Played again from beside its last point, the intro still covers the way from that point to the
    // view before it gives control back.
    [Fact]
    public void TheIntroFromItsLastPointStillReachesTheViewInTime()
    {
        LoadMain();
        Intro();
        Transform rig = Camera.main.transform.parent;
        FollowerTime intro = Object.FindObjectOfType<FollowerTime>();
        Transform last = intro.transitionPoints[1];
        intro.transitionPoints = new[] { last };
        rig.position = last.position + Vector3.up;
        Player.activate = false;
        intro.enabled = true;
        Intro();
        Assert.True(Player.activate);
        Assert.True((rig.position - intro.transform.position).magnitude < 0.001f);
    }

    [Fact]
    public void TheMenuViewsTurnTheRigAroundTheCapsule()
    {
        LoadMain();
        Intro();
        Transform rig = Camera.main.transform.parent;
        Transform pivot = GameObject.Find("Camera Pivot").transform;
        Vector3 start = rig.position;
        Object.FindObjectOfType<CameraRotateAround>().OnCharacterSelection();
        Frames(70);
        Assert.Null(rig.parent);
        Assert.Equal(300f, rig.eulerAngles.y, 1);
        Assert.Equal((start - pivot.position).magnitude, (rig.position - pivot.position).magnitude, 3);
        Assert.True(rig.position.z > 1f);
        Assert.True(Commands.Click("Play"));
        Frames(70);
        Assert.Equal(0f, Mathf.DeltaAngle(0f, rig.eulerAngles.y), 1);
        Assert.True((rig.position - start).magnitude < 0.5f);
    }

    [Fact]
    public void AShakeJittersTheCamerasAndVibratesThePhoneThenPutsThemBack()
    {
        StartRun();
        Transform rig = Camera.main.transform.parent;
        Assert.Single(rig.GetComponents<CameraShake>());
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            CameraShake.Shake(0.5f, 0.5f);
            Frames(3);
        }
        finally
        {
            Console.SetOut(console);
        }
        Transform shake = Camera.main.transform.parent;
        Assert.Equal("CameraShakeContainer", shake.name);
        Assert.Same(rig, shake.parent);
        Assert.True(shake.localPosition.magnitude > 0f);
        Assert.Contains("Handheld.Vibrate", log.ToString());
        Frames(40);
        Assert.Same(rig, Camera.main.transform.parent);
        Assert.Equal(0, shake.childCount);
    }

    // A race death parks the rig and stops it following; a revive then brings it back to the player.
    [Fact]
    public void AReviveAfterTheDeathParkedTheRigBringsItBackToThePlayer()
    {
        StartRun();
        Transform rig = Camera.main.transform.parent;
        FollowCharacter.MyPlayerDied(Player.transform.position);
        Assert.True((rig.position - Player.transform.position).magnitude > 30f);
        Player.respawn.OnStop();
        Frames(3);
        Assert.True((rig.position - (Player.transform.position + new Vector3(4f, 2f, 0f))).magnitude < 1f);
    }

    // A Follower turns the rig the short way across north: from 350 to 10 degrees is 20 degrees, taken
    // at the speed its curve gives for the turn's progress.
    [Fact]
    public void AFollowerTurnsTheRigAcrossNorthInTheTimeOfTheShortTurn()
    {
        Transform rig = null;
        Follower follower = null;
        Engine.Deferred(() =>
        {
            rig = new GameObject("Rig").transform;
            rig.eulerAngles = new Vector3(0f, 350f, 0f);
            Camera main = new GameObject("Main Camera").AddComponent<Camera>();
            main.tag = "MainCamera";
            main.transform.parent = rig;
            follower = new GameObject("Target").AddComponent<Follower>();
            follower.transform.eulerAngles = new Vector3(0f, 10f, 0f);
            follower.curve = new AnimationCurve(new Keyframe(0f, 0.1f), new Keyframe(1f, 1f));
            follower.rotSpeed = 30f;
        });
        Frames(150);
        Assert.True(Quaternion.Angle(rig.rotation, follower.transform.rotation) < 0.1f);
    }

    // A run that ends with the rig high above the spawn, then Play: the new run goes on.
    [Fact]
    public void AfterARunEndedHighTheNextRunGoesOn()
    {
        StartRun(() => GlobalConfig.SaveAutoJump(false));
        Transform rig = Camera.main.transform.parent;
        // The player is lifted, and the rig further: Respawn takes that for a fall and kills the
        // player up there, where the rig then follows it.
        Player.transform.position += Vector3.up * 40f;
        rig.position += Vector3.up * 60f;
        Assert.True(Until(() => !Player.activate, 10));
        Assert.True(Until(() => GameState.isStopped, 900));
        Frames(60);
        Assert.True(Commands.Click("Back To Main"));
        Frames(60);
        Assert.True(Commands.Click("Play"));
        Assert.True(Until(() => !GameState.isStopped, 120));
        Frames(60);
        Assert.False(GameState.isStopped);
        Assert.True(Player.activate);
    }
}
