using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The camera rig: the menu's views turn it around the capsule, and a shake jitters the cameras under it
// and vibrates the phone, then puts them back.
public class CameraTests : RunTest
{
    [Fact]
    public void TheMenuViewsTurnTheRigAroundTheCapsule()
    {
        LoadMain();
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
}
