/*
 * A ScriptableObject asset that groups the character sounds, particle prefabs and tint colours for
 * one surface type, plus platform collapse sounds. Each getter returns a random clip from its
 * array, so that array must hold at least one clip before the getter is called.
 */
using System;
using UnityEngine;

public class AudioMaterial : ScriptableObject
{
    //Sounds
    [Header("Sonidos Personajes")]
    public AudioClip[] WalkSounds;
    public AudioClip[] RunSounds;
    public AudioClip[] LandSounds;
    public AudioClip[] TakeoffSounds;
    public AudioClip[] ClimbSounds;
    public AudioClip[] GrabSounds;
    public AudioClip[] SlideSounds;
    public AudioClip[] RollSounds;

    //Particles
    [Header("Particulas Personaje")]
    public GameObject MoveParticle;
    public GameObject LandParticle;
    public GameObject SlideParticle;
    public Color MoveColor = Color.white;
    public Color LandColor = Color.white;
    public Color SlideColor = Color.white;

    [Header("Sonidos Plataformas")]
    public AudioClip[] CollapsedSounds;

    public AudioClip GetWalkSound()
    {
        // The integer Random.Range excludes its upper bound. With 4 walk clips the index is 0 to
        // 3, so every clip can be picked.
        return WalkSounds[UnityEngine.Random.Range(0, WalkSounds.Length)];
    }

    public AudioClip GetRunSounds()
    {
        return RunSounds[UnityEngine.Random.Range(0, RunSounds.Length)];
    }

    public AudioClip GetLandSounds()
    {
        return LandSounds[UnityEngine.Random.Range(0, LandSounds.Length)];
    }

    public AudioClip GetTakeoffSounds()
    {
        return TakeoffSounds[UnityEngine.Random.Range(0, TakeoffSounds.Length)];
    }
}
