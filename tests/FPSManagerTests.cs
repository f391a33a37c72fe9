using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The frame rate FPSManager reports to its listeners once a second.
public class FPSManagerTests : EngineTest
{
    private class Listener : IFPSListener
    {
        public readonly List<int> rates = new List<int>();

        public void OnFPSUpdate(int fps)
        {
            rates.Add(fps);
        }
    }

    // A manager that starts seconds after the application counts its first second from its own start.
    [Fact]
    public void AManagerStartedLateReportsTheFrameRate()
    {
        Frames(300);
        Listener listener = new Listener();
        FPSManager.AddFPSListener(listener);
        new GameObject("FPS").AddComponent<FPSManager>();
        Frames(130);
        Assert.Equal(2, listener.rates.Count);
        Assert.All(listener.rates, fps => Assert.InRange(fps, 59, 61));
    }
}
