using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// A run on the "Moves" and "Views" modules (the sector needs two groups to order them), watched in the
// first Views module: its close area brings the camera near, its follow areas raise it and bring it back, tilting the
// phone inside the tilt area brings the hidden coins onto the track and turns the sky to dusk, and the cave quiets the mixer.
public class ViewsTests : RunTest
{
    private static void StartViews()
    {
        GlobalConfig.SaveTutorial(false);
        Game.Register();
        SceneManager.LoadNow(1);
        SectorController sector = Object.FindObjectOfType<LevelGenerator>().sector;
        sector.moduleGroups = Array.FindAll(sector.moduleGroups, g => g.name == "Moves" || g.name == "Views");
        Frames(1);
        Assert.True(Commands.Click("Play"));
        Assert.True(Until(() => !GameState.isStopped, 120));
    }

    // The first Views module, once the player has entered the module before it.
    private static ModuleController Views()
    {
        Func<ModuleController> find = () => Array.Find(ActiveModules(), m => m.name.StartsWith("Views") && m.transform.position.x > Player.transform.position.x);
        Assert.True(Until(() => find() != null, 3000));
        return find();
    }

    [Fact]
    public void TheCameraRisesOverTheViewsAndComesBackDown()
    {
        StartViews();
        Transform rig = Camera.main.transform.parent;
        ModuleController views = Views();
        Transform up = views.transform.Find("Camera Up");
        Assert.True(Until(() => Player.transform.position.x > up.position.x + 4f, 600));
        Assert.InRange(rig.position.y - Player.transform.position.y, 4f, 5.5f);
        Transform down = views.transform.Find("Camera Down");
        Assert.True(Until(() => Player.transform.position.x > down.position.x + 1.5f, 600));
        Assert.InRange(rig.position.y - Player.transform.position.y, 2f, 3.2f);
    }

    [Fact]
    public void TiltingInsideTheTiltAreaBringsTheHiddenCoinsAndTheDusk()
    {
        StartViews();
        ModuleController views = Views();
        Transform area = views.transform.Find("Tilt Area");
        Transform coin = views.transform.Find("Hidden Coin");
        Input.acceleration = new Vector3(0.5f, 0f, -0.87f);
        Frames(10);
        Assert.True(Until(() => Player.transform.position.x > area.position.x - 7f, 600));
        Assert.Equal(8f, coin.localPosition.z);
        foreach (float x in new[] { -0.5f, 0.5f, -0.5f })
        {
            Input.acceleration = new Vector3(x, 0f, -0.87f);
            Frames(5);
        }
        Frames(30);
        Assert.Equal(0f, coin.localPosition.z, 3);
        Assert.Equal("Dusk Front", RenderSettings.skybox.GetTexture(Shader.PropertyToID("_FrontTex2")).name);
    }

    [Fact]
    public void TheCaveQuietsTheMixerWhileThePlayerIsInside()
    {
        StartViews();
        Transform cave = Views().transform.Find("Cave");
        Assert.True(Until(() => Prefabs.Mixer.current.name == "Cave", 1200));
        Assert.InRange(Player.transform.position.x, cave.position.x - 3f, cave.position.x + 2f);
        Assert.True(Until(() => Prefabs.Mixer.current.name != "Cave", 300));
        Assert.Equal("InGame", Prefabs.Mixer.current.name);
        Assert.InRange(Player.transform.position.x, cave.position.x + 2f, cave.position.x + 3f);
    }

    // Inside the first close area the rig comes to the player plus the area's offset, its camera nearer
    // than the 20 units it sits behind the rig, and once out of it FollowCharacter takes the rig back.
    [Fact]
    public void TheCloseCameraAreaBringsTheRigNearThePlayerWhileInside()
    {
        StartViews();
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

    // The jump from the module before (past the first) lands inside the close area, whose camera moves
    // with the player.
    [Fact]
    public void AJumpIntoTheViewsLandsOnItsGround()
    {
        StartViews();
        Assert.True(Until(() => Player.transform.position.x > Object.FindObjectOfType<LevelGenerator>().startPoint.position.x + 30f, 600));
        ModuleController views = Views();
        Assert.True(Until(() => Player.transform.position.x > views.transform.position.x + 10f, 600));
        Assert.True(Player.onGround);
        Assert.Equal(views.transform.position.y, Player.transform.position.y, 2);
    }
}
