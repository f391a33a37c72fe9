/*
 * Saves the transform when the game starts. On stop, it restores position and/or rotation
 * according to the pos and rot flags and zeroes any rigidbody's velocity; pause and resume do
 * nothing.
 */
using UnityEngine;

public class RepositionOnGameStop : MonoBehaviour, IGameState
{
    public bool pos = true;
    public bool rot = true;
    private Vector3 position;
    private Quaternion rotation;
    private Rigidbody rig;

    public void Awake()
    {
        rig = GetComponent<Rigidbody>();
        GameState.AddListener(this);
    }

    public void OnGameStart()
    {
        // Until this runs, the stored values are their defaults.
        position = transform.position;
        rotation = transform.rotation;
    }

    public void OnGameStop()
    {
        if (pos) transform.position = position;
        if (rot) transform.rotation = rotation;
        if (rig != null)
        {
            rig.velocity = Vector3.zero;
            rig.angularVelocity = Vector3.zero;
        }
    }

    public void OnGamePause()
    {
    }

    public void OnGameResume()
    {
    }
}
