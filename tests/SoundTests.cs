using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The theme music cross-fades when the track goes from the outside to the inside graphics; the climb's
// steps sound along the ledge; a sound with several clips picks any of them.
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

    // Each pick of a theme's, a looping collision's or an activated sound's clips can fall on the last one.
    [Fact]
    public void EveryClipOfASetCanBePicked()
    {
        AudioClip[] clips = { AudioClip.Blank("first", 1f), AudioClip.Blank("last", 1f) };
        ThemeSoundsController theme = new GameObject("Theme").AddComponent<ThemeSoundsController>();
        theme.themeClips = new[] { new ThemeSoundsController.ThemeClips { outside = clips, inside = clips } };
        CollisionSound collision = new GameObject("Collision").AddComponent<CollisionSound>();
        collision.clips = clips;
        PlaySoundOnActivated activated = new GameObject("Activated").AddComponent<PlaySoundOnActivated>();
        activated.clips = clips;
        bool themeLast = false, collisionLast = false, activatedLast = false;
        for (int i = 0; i < 20; i++)
        {
            theme.GetComponent<AudioSource>().Stop();
            theme.Change(i % 2 * 2);
            themeLast |= theme.GetComponent<AudioSource>().clip == clips[1];
            collision.OnRespawn();
            collision.PlaySound();
            collisionLast |= collision.GetComponent<AudioSource>().clip == clips[1];
            activated.OnActivatorRestart();
            activated.OnActivatorEnter();
            activatedLast |= activated.GetComponent<AudioSource>().clip == clips[1];
        }
        Assert.True(themeLast);
        Assert.True(collisionLast);
        Assert.True(activatedLast);
    }
}
