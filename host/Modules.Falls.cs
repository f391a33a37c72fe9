using UnityEngine;

// The fall shaft: the ground ends over a shaft the player falls down in the Fall state, steering (a tap
// on the right or the left) between two lanes. Each layer of the fall has a deadly block in each lane;
// FallTrapSpawner leaves one lane open per layer at random, and lays coins along the way through the
// open lanes. The rig follows the fall faster while the player is in the shaft.
public static partial class Modules
{
    private const float FallDepth = 24f;

    private static ModuleController FallShaft(int d, AudioMaterial surface, GameObject coin)
    {
        ModuleController m = Module("Fall Shaft", d, -FallDepth);
        Transform t = m.transform;
        Line(t, 2f, 10f, 0f, surface);
        // The area ends above the crouched player lying on the floor, so the fall ends there.
        Area(t, "Fall", new Vector3(16f, -FallDepth / 2f + 1.5f, 0f), new Vector3(12f, FallDepth - 1f, 4f));
        float[] lanes = { 13f, 19f };
        foreach (float x in lanes)
        {
            GameObject lane = Area(t, "Untagged", new Vector3(x, -FallDepth / 2f, 0f), new Vector3(0.2f, FallDepth, 1f));
            lane.name = "Lane";
            lane.layer = Layers.Activator;
        }
        FallTrapSpawner next = null;
        for (int layer = 2; layer > 0; layer--)
        {
            FallTrapSpawner spawner = Child("Fall Traps " + layer, t, new Vector3(16f, -8f * layer, 0f)).gameObject.AddComponent<FallTrapSpawner>();
            spawner.deathObjects = System.Array.ConvertAll(lanes, x =>
            {
                GameObject block = Area(t, "Untagged", new Vector3(x, -8f * layer, 0f), new Vector3(5f, 1f, 2f));
                block.name = "Fall Block";
                block.AddComponent<KillOnTouch>().ignoreInmunity = true;
                return block;
            });
            spawner.first = layer == 1;
            spawner.nextTrap = next;
            spawner.distanceBetweenPrize = 2f;
            spawner.prizePrefab = coin;
            next = spawner;
        }
        Line(t, 8f, Length, -FallDepth, surface, true);
        // Down the shaft the rig follows twice as fast, so it keeps within Respawn's 8 units of the
        // falling player; on the floor it follows as before.
        FallFollow(t, "Camera Fall", new Vector3(11f, -1f, 0f), 10f);
        FallFollow(t, "Camera Floor", new Vector3(24f, 2f - FallDepth, 0f), 5f);
        return Finish(m);
    }

    private static void FallFollow(Transform parent, string name, Vector3 at, float speed)
    {
        GameObject area = Area(parent, "Untagged", at, new Vector3(1f, 4f, 4f));
        area.name = name;
        FollowCharacter follow = area.AddComponent<FollowCharacter>();
        follow.x = follow.y = follow.z = 1;
        follow.offset = new Vector3(4f, 2f, 0f);
        follow.followSpeed = speed;
    }

    // The coin FallTrapSpawner lays, taken from the pool.
    private static GameObject FallCoin()
    {
        RunnerTreasure coin = Scenes.Add<RunnerTreasure>("Fall Coin");
        coin.gameObject.layer = Layers.Triggers;
        coin.GetComponent<BoxCollider>().isTrigger = true;
        return coin.gameObject;
    }
}
