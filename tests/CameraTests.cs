using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The camera rig: the scene's intro flies it in to the menu view, the menu's views turn it around the
// capsule, a shake jitters the cameras under it and vibrates the phone, then puts them back, and the
// Views modules' close area brings it near the player.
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

    // A run on the Moves and Views modules: inside the first close area the rig comes to the player plus
    // the area's offset, its camera nearer than the 20 units it sits behind the rig, and once out of it
    // FollowCharacter takes the rig back.
    [Fact]
    public void TheCloseCameraAreaBringsTheRigNearThePlayerWhileInside()
    {
        GlobalConfig.SaveTutorial(false);
        Game.Register();
        SceneManager.LoadNow(1);
        SectorController sector = Object.FindObjectOfType<LevelGenerator>().sector;
        sector.moduleGroups = Array.FindAll(sector.moduleGroups, g => g.name == "Moves" || g.name == "Views");
        Frames(1);
        Assert.True(Commands.Click("Play"));
        Transform rig = Camera.main.transform.parent;
        FollowArea close = null;
        Assert.True(Until(() => (close = Array.Find(Object.FindObjectsOfType<FollowArea>(), a => a.enabled)) != null, 3000));
        Assert.True(Until(() => Player.transform.position.x > close.transform.position.x + 1f, 60));
        Assert.True((rig.position - (Player.transform.position + close.offset)).magnitude < 0.01f);
        Assert.InRange((Camera.main.transform.position - Player.transform.position).magnitude, 11f, 13f);
        Assert.True(Until(() => !close.enabled, 60));
        Assert.True(Until(() => rig.position.z < 0.1f, 60));
        Assert.InRange(rig.position.x - Player.transform.position.x, 2f, 6f);
    }
}
