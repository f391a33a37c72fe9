/*
 * Starts the linked CollisionSound when a player-layer collider enters this trigger. An unassigned
 * or destroyed controller is skipped.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class PlaySoundOnTriggerEnter : MonoBehaviour {

    public CollisionSound soundController;

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.layer != Layers.Player) return;

        if (soundController)
        {
            soundController.PlaySound();
        }
    }
}
