/*
 * Forwards collisions with any listed collider to a CollisionSound, ignoring the player layer.
 * With OnlyOneTime set, playSound latches off after the first match until OnRespawn re-enables it
 * and stops the sound.
 */
using UnityEngine;

public class PlaySoundOnCollision : MonoBehaviour,IRespawn {

    public CollisionSound soundController;

    public Collider[] objectsToHit;
    private bool playSound;
    public bool OnlyOneTime = true;

    void Awake()
    {
        playSound = true;

        Respawn.AddToRespawnList(this, 0);
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.layer == Layers.Player)
        {
            return;
        }

        if(objectsToHit.Length>0 && playSound)
        {
            foreach (Collider c in objectsToHit)
            {
                print("Colision: " + collision.collider + "  " + c);

                // The loop continues after a match, so a collider listed twice calls PlaySound
                // twice. CollisionSound's own latch ignores the second call.
                if (collision.collider == c)
                {
                    print("REPRODUCIR");

                    soundController.PlaySound();

                    if (OnlyOneTime)
                    {
                        playSound = false;
                    }
                }
            }
        }

    }


    public void OnRespawn()
    {
        playSound = true;

        soundController.StopSound();
    }

}
