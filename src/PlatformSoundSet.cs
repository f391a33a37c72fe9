/*
 * Holds the AudioMaterial asset assigned to this object in the Inspector.
 */
using UnityEngine;

public class PlatformSoundSet : MonoBehaviour
{
    public AudioMaterial SoundSet;

}
