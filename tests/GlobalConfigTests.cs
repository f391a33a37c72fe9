/*
 * A KEY_INIT value of 1 marks older saved settings. Reading GlobalConfig wipes them but keeps
 * tutorial, auto jump and orientation, and rewrites KEY_INIT as 2.
 */
using UnityEngine;
using Xunit;

public class GlobalConfigTests : EngineTest
{
    [Fact]
    public void AnOldVersionIsWipedButTutorialAutoJumpAndOrientationStay()
    {
        PlayerPrefs.SetInt(GlobalConfig.KEY_INIT, 1);
        PlayerPrefsX.SetBool(GlobalConfig.KEY_TUTORIAL, false);
        PlayerPrefsX.SetBool(GlobalConfig.KEY_AUTO_JUMP, false);
        PlayerPrefsX.SetBool(GlobalConfig.KEY_ORIENTATION, true);
        PlayerPrefs.SetFloat(GlobalConfig.KEY_SFX_VOL, 0.1f);
        PlayerPrefs.SetString("other", "x");

        Assert.False(GlobalConfig.Tutorial());
        Assert.False(GlobalConfig.GetAutoJump());
        Assert.True(GlobalConfig.GetOrientationRight());
        // The saved 0.1 does not survive the wipe; 0.5 is read instead.
        Assert.Equal(0.5f, GlobalConfig.GetSfxVolumeValue());
        Assert.False(PlayerPrefs.HasKey("other"));
        Assert.Equal(2, PlayerPrefs.GetInt(GlobalConfig.KEY_INIT));
    }
}
