/*
 * Builds a "Views" module group and appends it to the level's sector groups. Each module lays one
 * 30-unit ground line using the first group's surface. It adds a close camera area, two camera
 * gates at x = 8 and x = 27, a disabled tilt area from x = 8 to 22 and a cave area from x = 23 to
 * 27. The tilt area's three activables are two coin spots and the sky changer, and each spot is
 * tied to a coin set 8 units behind the track. The cave switches to the added Cave snapshot on
 * entry and back to the first in-game snapshot on exit.
 */
using UnityEngine;
using UnityEngine.Audio;

// The "Views" modules: one stretch of ground where the camera first comes close to the player, then rises
// to show the scenery and comes back down at the end, a waterfall to hear, a tilt area whose use brings
// the coins hidden behind the track onto it and turns the sky to dusk, and a cave that quiets the sound
// while the player is inside.
public static partial class Modules
{
    public static void AddViews(LevelGenerator level, Material sky)
    {
        // Reuses the surface of the sector's first group, so this needs at least one group, easy
        // module and platform there.
        AudioMaterial surface = level.sector.moduleGroups[0].modulesEasy[0].platforms[0].soundSet;
        AudioMixerSnapshot cave = Prefabs.Mixer.AddSnapshot("Cave");
        AudioMixerSnapshot inGame = Resources.Load<GameObject>("AudioResource").GetComponent<RuntimeAudioResources>().InGameSnapshots[0];
        // Group calls Views once for each difficulty from 0 to 3, so all four modules share the
        // same surface, snapshots and sky material.
        ModuleSeed views = Engine.BuildAsset(() => Group("Views", d => Views(d, surface, cave, inGame, sky)));
        ModuleSeed[] groups = level.sector.moduleGroups;
        // Array.Resize only replaces the local reference, so the sector field must be assigned
        // again below or it keeps the old array.
        System.Array.Resize(ref groups, groups.Length + 1);
        groups[groups.Length - 1] = views;
        level.sector.moduleGroups = groups;
    }

    private static ModuleController Views(int d, AudioMaterial surface, AudioMixerSnapshot cave, AudioMixerSnapshot inGame, Material sky)
    {
        ModuleController m = Module("Views", d, 0f);
        Line(m.transform, 2f, Length, 0f, surface);
        Coin(m.transform, new Vector3(6f, 1f, 0f));
        // Spans x = 3 to 7, just before the Camera Up gate at x = 8.
        FollowArea close = Area(m.transform, "Untagged", new Vector3(5f, 2f, 0f), new Vector3(4f, 6f, 4f)).AddComponent<FollowArea>();
        close.name = "Close Camera";
        close.cameraFollow = true;
        close.offset = new Vector3(2f, 1f, 8f);
        close.speed = 20f;
        FollowArea(m.transform, "Camera Up", 8f, new Vector3(4f, 5f, 0f));
        FollowArea(m.transform, "Camera Down", 27f, new Vector3(4f, 2f, 0f));
        AmbientSoundController waterfall = Child("Waterfall", m.transform, new Vector3(12f, 4f, 8f)).gameObject.AddComponent<AmbientSoundController>();
        waterfall.AmbientClips = Clips("Waterfall");
        waterfall.gameObject.AddComponent<StopSoundOnDisable>();
        // Centred at x = 15 and 14 units wide, it covers x = 8 to 22.
        CounterUseOfAcelerometer tilt = Area(m.transform, "Untagged", new Vector3(15f, 2f, 0f), new Vector3(14f, 4f, 4f)).AddComponent<CounterUseOfAcelerometer>();
        tilt.name = "Tilt Area";
        tilt.maxUse = 1.2f;
        tilt.enabled = false;
        // Slots 0 and 1 take the loop's coin spots, and slot 2 takes the sky changer.
        tilt.activables = new GameObject[3];
        SkyboxChanger2 dusk = Child("Sky", m.transform, Vector3.zero).gameObject.AddComponent<SkyboxChanger2>();
        dusk.material = sky;
        dusk.skyboxes = new[] { Skybox("Day"), Skybox("Dusk") };
        dusk.activable = true;
        tilt.activables[2] = dusk.gameObject;
        for (int i = 0; i < 2; i++)
        {
            BringTowards spot = Child("Coin Spot", m.transform, new Vector3(20f + 2f * i, 1f, 0f)).gameObject.AddComponent<BringTowards>();
            // The coin is added after its spot, so it is the module's last child when the next
            // line reads it. For i = 0, the spot sits at x = 20 on the track and the coin at x =
            // 16, 8 units behind.
            Coin(m.transform, new Vector3(16f + 2f * i, 1f, 8f));
            spot.bringTarget = m.transform.GetChild(m.transform.childCount - 1);
            spot.bringTarget.name = "Hidden Coin";
            spot.speed = 20f;
            spot.enabled = false;
            tilt.activables[i] = spot.gameObject;
        }
        // Spans x = 23 to 27, ending at the Camera Down gate.
        GameObject inside = Area(m.transform, "Untagged", new Vector3(25f, 2f, 0f), new Vector3(4f, 4f, 4f));
        inside.name = "Cave";
        inside.AddComponent<TransitionToSnapshotsOnPlayerEntry>().Snapshots = new System.Collections.Generic.List<AudioMixerSnapshot> { cave };
        inside.AddComponent<TransitionToSnapshotsOnPlayerExit>().Snapshots = new System.Collections.Generic.List<AudioMixerSnapshot> { inGame };
        return Finish(m);
    }

    private static SkyboxTextures Skybox(string name)
    {
        // Each face gets a texture named after the sky and the face, such as "Dusk Top".
        return new SkyboxTextures { front = new Texture { name = name + " Front" }, back = new Texture { name = name + " Back" }, top = new Texture { name = name + " Top" }, bottom = new Texture { name = name + " Bottom" }, right = new Texture { name = name + " Right" }, left = new Texture { name = name + " Left" } };
    }

    // An area that hands the camera rig its follow values when the player enters it.
    private static void FollowArea(Transform parent, string name, float x, Vector3 offset)
    {
        // Only one unit wide, so the area acts as a thin gate across the track at x.
        GameObject area = Area(parent, "Untagged", new Vector3(x, 2f, 0f), new Vector3(1f, 6f, 4f));
        area.name = name;
        FollowCharacter follow = area.AddComponent<FollowCharacter>();
        follow.x = follow.y = follow.z = 1;
        follow.offset = offset;
        follow.followSpeed = 5f;
    }
}
