using UnityEngine;
using Xunit;

public class GlobalConfigTests : EngineTest
{
    [Fact]
    public void SettingsAreReadBackAfterANewStart()
    {
        GlobalConfig.SaveSfxVolume(0.2f);
        GlobalConfig.SaveMusicVolume(0.9f);
        GlobalConfig.SaveSelectedModel(3);
        GlobalConfig.SaveFPS(true);
        GlobalConfig.SaveDifficulty(7);
        GlobalConfig.SaveAutoJump(false);

        Restart();
        Assert.Equal(0.2f, GlobalConfig.GetSfxVolumeValue());
        Assert.Equal(0.9f, GlobalConfig.GetMusicVolumeValue());
        Assert.Equal(3, GlobalConfig.SelectedModel());
        Assert.True(GlobalConfig.DisplayFPS());
        Assert.Equal(3, GlobalConfig.GetDifficulty());
        Assert.False(GlobalConfig.GetAutoJump());

        GlobalConfig.SaveFPS(false);
        Restart();
        Assert.False(GlobalConfig.DisplayFPS());
    }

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
        Assert.Equal(0.5f, GlobalConfig.GetSfxVolumeValue());
        Assert.False(PlayerPrefs.HasKey("other"));
        Assert.Equal(2, PlayerPrefs.GetInt(GlobalConfig.KEY_INIT));
    }
}
