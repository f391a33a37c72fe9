/*
 * Drives the tilt by writing Input.acceleration directly. After a set number of frames it reads
 * the main camera's Camera3D position, the warning label's alpha and animator floats.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The tilt: the view follows the phone's accelerometer during the run, Reset Perspective takes the
// phone's pose as the new centre, the warnings show near the limit, and the character beside the capsule
// shows its subtitle only while the phone is held straight.
public class TiltTests : RunTest
{
    /// <summary>
    /// The reading of a phone lying face up, with gravity along -z.
    /// </summary>
    private static readonly Vector3 Flat = new Vector3(0f, 0f, -1f);

    private static Camera3D View
    {
        get { return Camera.main.GetComponent<Camera3D>(); }
    }

    [Fact]
    public void ResetPerspectiveTakesThePhonesPoseAsTheCentre()
    {
        StartRun();
        // Tilted about 30° sideways, this reading has a length close to 1.
        Input.acceleration = new Vector3(0.5f, 0f, -0.87f);
        Frames(10);
        Assert.InRange(View.position.x, 0.6f, 0.67f);
        Assert.True(Commands.Click("Pause"));
        Frames(30);
        Assert.True(Commands.Click("Reset Perspective"));
        Frames(2);
        Assert.Equal(0f, View.position.x, 3);
        // Waits up to 300 frames for the game clock to run again after leaving the pause.
        Assert.True(Until(() => Time.timeScale > 0f, 300));
        Input.acceleration = Flat;
        Frames(10);
        // With the tilted pose as the centre, lying flat now reads as the same tilt the other way,
        // so x mirrors the earlier range.
        Assert.InRange(View.position.x, -0.67f, -0.6f);
    }

    [Fact]
    public void TheWarningShowsNearTheLimit()
    {
        StartRun();
        UILabel warning = GameObject.Find("Tilt Warning").GetComponent<UILabel>();
        Animator edge = GameObject.Find("Screen Limit").GetComponent<Animator>();
        // Tilted on both axes, this reading should show the warning. The next reading, tilted on x
        // alone and of unit length, should hide it.
        Input.acceleration = new Vector3(-0.6f, -0.6f, -0.5f);
        Frames(10);
        Assert.Equal(1f, warning.alpha);
        Assert.InRange(edge.GetFloat("X"), 0.4f, 0.67f);
        Input.acceleration = new Vector3(-0.6f, 0f, -0.8f);
        Frames(10);
        Assert.Equal(0f, warning.alpha);
    }

    [Fact]
    public void TheCharacterShowsItsSubtitleWhileThePhoneIsHeldStraight()
    {
        LoadMain();
        KiduController kidu = Object.FindObjectOfType<KiduController>();
        // Nine seconds at 60 frames per second pass before the subtitle is expected to show.
        Frames(60 * 9);
        Assert.True(kidu.subtitle.GetCurrentAnimatorStateInfo(0).IsName("SubtitleIn"));
        Assert.True(Commands.Click("Play"));
        Assert.True(Until(() => !GameState.isStopped, 120));
        Input.acceleration = new Vector3(0.5f, 0f, -0.87f);
        Frames(90);
        Assert.True(kidu.subtitle.GetCurrentAnimatorStateInfo(0).IsName("SubtitleOut"));
        Assert.InRange(kidu.kidu.GetFloat("X"), 0.4f, 0.67f);
        Input.acceleration = Flat;
        Frames(150);
        Assert.True(kidu.subtitle.GetCurrentAnimatorStateInfo(0).IsName("SubtitleIn"));
        Assert.Equal(0f, kidu.kidu.GetFloat("X"), 2);
    }
}
