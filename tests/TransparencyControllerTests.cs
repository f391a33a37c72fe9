/*
 * Gives a TransparencyController two renderers and shared transparent and opaque materials, with
 * alphaTime 1. It then calls the start, return and end handlers and checks the transparent
 * material's alpha, the fader's enabled flag and each renderer's material.
 */
using UnityEngine;
using Xunit;

public class TransparencyControllerTests : EngineTest
{
    private TransparencyController fader;
    private Renderer[] rends;
    private Material transparent, opaque;

    private void Build()
    {
        // The colour is not grey, so a check on green can show that only alpha changes.
        transparent = new Material(Shader.Find("Transparent")) { color = new Color(0.2f, 0.4f, 0.6f, 1f) };
        opaque = new Material(Shader.Find("Standard"));
        Engine.Deferred(() =>
        {
            rends = new Renderer[] { new GameObject("a").AddComponent<MeshRenderer>(), new GameObject("b").AddComponent<MeshRenderer>() };
            foreach (Renderer r in rends)
                r.sharedMaterial = opaque;
            fader = new GameObject("fader").AddComponent<TransparencyController>();
            fader.rends = rends;
            fader.transparent = transparent;
            fader.opaque = opaque;
            fader.alphaTime = 1f;
        });
    }

    private static void Seconds(float s)
    {
        // At 60 frames per second, 0.5 s rounds to 30 frames and 1.1 s to 66.
        Frames((int)System.Math.Round(s * 60f));
    }

    [Fact]
    public void StartFadesTheSharedTransparentMaterialOutOverAlphaTime()
    {
        Build();
        Assert.False(fader.enabled);
        Assert.Equal(5000, transparent.renderQueue);

        fader.OnStart();
        Assert.All(rends, r => Assert.Same(transparent, r.sharedMaterial));
        Seconds(0.5f);
        Assert.Equal(0.5f, transparent.color.a, 2);
        Assert.Equal(0.4f, transparent.color.g, 3);
        // By 1.1 s the one-second fade is over, so alpha should be exactly 0 and the fader
        // stopped, with the renderers still on the transparent material.
        Seconds(0.6f);
        Assert.Equal(0f, transparent.color.a);
        Assert.False(fader.enabled);
        Assert.All(rends, r => Assert.Same(transparent, r.sharedMaterial));
    }

    [Fact]
    public void ReturnFadesBackInThenSwitchesToOpaque()
    {
        Build();
        fader.OnStart();
        Seconds(1.1f);

        fader.OnReturn();
        Seconds(0.5f);
        Assert.Equal(0.5f, transparent.color.a, 2);
        Assert.True(fader.enabled);
        Seconds(0.6f);
        Assert.Equal(1f, transparent.color.a);
        Assert.False(fader.enabled);
        Assert.All(rends, r => Assert.Same(opaque, r.sharedMaterial));
    }

    [Fact]
    public void EndIsOpaqueAtOnceAndDestroyRestoresTheColour()
    {
        Build();
        fader.OnStart();
        Seconds(0.5f);

        fader.OnEnd();
        Assert.Equal(1f, transparent.color.a);
        Assert.False(fader.enabled);
        Assert.All(rends, r => Assert.Same(opaque, r.sharedMaterial));

        // With minAlpha at 0.25, the fade stops there instead of at 0, and the fader stays enabled
        // after 1.5 s.
        fader.minAlpha = 0.25f;
        fader.OnStart();
        Seconds(1.5f);
        Assert.Equal(0.25f, transparent.color.a, 3);
        Assert.True(fader.enabled);

        // Destroy takes effect at the end of the frame, so one frame passes before the colour
        // check.
        Object.Destroy(fader.gameObject);
        Frames(1);
        Assert.Equal(1f, transparent.color.a);
    }
}
