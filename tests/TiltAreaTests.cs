using UnityEngine;
using Xunit;

// A tilt area built alone: it counts how far the view moves while the player is inside it and, at its
// maximum, starts what it activates.
public class TiltAreaTests : EngineTest
{
    private CounterUseOfAcelerometer counter;
    private Camera3D view;
    private MoveTowards door;
    private Collider player;

    private void Build()
    {
        Engine.Deferred(() =>
        {
            GameObject cam = new GameObject("camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            view = cam.AddComponent<Camera3D>();
            door = new GameObject("door").AddComponent<MoveTowards>();
            door.target = door.transform;
            door.enabled = false;
            player = new GameObject("player").AddComponent<BoxCollider>();
            player.gameObject.layer = Layers.Player;
            counter = new GameObject("area").AddComponent<CounterUseOfAcelerometer>();
            counter.activables = new[] { door.gameObject };
            counter.maxUse = 1f;
        });
    }

    // The view where the phone's tilt puts it, for one frame.
    private void Look(float x, float y)
    {
        view.position = new Vector3(x, y, view.position.z);
        Frames(1);
    }

    private void Enter()
    {
        Messages.Send(counter.gameObject, "OnTriggerEnter", player);
    }

    [Fact]
    public void OnlyTheMovesMadeInsideTheAreaCount()
    {
        Build();
        Look(0.6f, 0.2f);
        Look(-0.6f, 0.2f);
        Look(0.6f, 0.2f);
        Assert.False(door.enabled);

        Enter();
        Look(0.2f, 0.2f);
        Assert.False(door.enabled);
        Look(0.8f, 0.2f);
        Assert.True(door.enabled);
    }

    // A respawn that leaves the player inside counts again from where the view is then.
    [Fact]
    public void ARespawnInsideTheAreaCountsOnlyTheMovesAfterIt()
    {
        Build();
        Enter();
        Look(0.6f, 0.5f);
        Assert.True(door.enabled);

        counter.OnRespawn();
        Assert.False(door.enabled);
        Look(0.6f, 0.5f);
        Assert.False(door.enabled);
        Look(0.1f, 0.5f);
        Look(0.6f, 0.5f);
        Assert.True(door.enabled);
    }
}
