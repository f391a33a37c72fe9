using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The theme music cross-fades when the track goes from the outside to the inside graphics; the climb's
// steps sound along the ledge.
public class SoundTests : RunTest
{
    [Fact]
    public void GoingInsideCrossFadesToTheInsideMusic()
    {
        StartRun();
        Assert.True(Until(() => ActiveModules().Length == 2, 200));
        AudioSource music = Object.FindObjectOfType<ThemeSoundsController>().GetComponent<AudioSource>();
        Assert.True(Until(() => music.volume == 1f, 120));
        Assert.Equal("Mayan Outside", music.clip.name);

        ThemeSoundsController.ThemeChange(2);
        Frames(30);
        Assert.Equal("Mayan Outside", music.clip.name);
        Assert.InRange(music.volume, 0.1f, 0.9f);
        Assert.True(Until(() => music.clip.name == "Mayan Inside", 60));
        Assert.True(music.isPlaying);
        Assert.True(music.volume < 0.1f);
        Assert.True(Until(() => music.volume == 1f, 70));
    }

    // The leap for the ledge (HangJump) lets the steps along it sound.
    [Fact]
    public void ClimbingALedgeSoundsItsSteps()
    {
        LoadMain();
        SectorController sector = Object.FindObjectOfType<LevelGenerator>().sector;
        ModuleSeed moves = Array.Find(sector.moduleGroups, g => g.name == "Moves");
        sector.moduleGroups = new[] { moves, moves };
        Assert.True(Commands.Click("Play"));
        Assert.True(Until(() => !GameState.isStopped, 120));
        ClimbCharacterSoundBehaviour climb = Player.GetComponent<Animator>().GetBehaviour<ClimbCharacterSoundBehaviour>();
        FieldInfo last = typeof(ClimbCharacterSoundBehaviour).GetField("last", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.True(Until(() => last.GetValue(climb).ToString() != "None", 3000));
    }
}
