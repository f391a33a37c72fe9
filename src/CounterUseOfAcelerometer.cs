/*
 * Activates linked IActivable components once the player, standing in this trigger, has moved the
 * Camera3D far enough in total. Update runs only while the player is inside and nothing has fired
 * yet. Each frame it adds the x and y change of cam.position: a change of (0.5, -0.2) adds 0.7,
 * and activation happens when the sum reaches maxUse. Respawn clears the total and, if it had
 * fired, calls OnActivatorRestart on every target.
 */
using UnityEngine;
using System.Collections.Generic;

public class CounterUseOfAcelerometer : MonoBehaviour, IRespawn {

    public GameObject[] activables;

    private List<IActivable> activableScripts = new List<IActivable>();

    private Camera3D cam;

    private float currentUse;
    private Vector2 previusAngle;
    private bool activated;
    private bool playerInside;

    public float maxUse = 10f;

    public bool respawnable = true;

    private void Awake() {
        foreach (GameObject go in activables) {
            foreach (IActivable ac in go.GetComponents<IActivable>()) {
                // A component listed under more than one object is kept once, so it is not
                // notified twice.
                if (!activableScripts.Contains(ac)) activableScripts.Add(ac);
            }
        }

        cam = Camera.main.GetComponent<Camera3D>();

        if (respawnable) Respawn.AddToRespawnList(this, 0);

        // Counting waits for the player to enter the trigger.
        enabled = false;
    }
    
    private void Update() {
        currentUse += Mathf.Abs(cam.position.x - previusAngle.x) + Mathf.Abs(cam.position.y - previusAngle.y);

        previusAngle = cam.position;

        if (currentUse >= maxUse) Activate();

    }

    public void Activate() {
        enabled = false;
        activated = true;
        foreach(IActivable ac in activableScripts) {
            ac.OnActivatorEnter();
        }
    }

    private void OnTriggerEnter(Collider c) {
        if (c.gameObject.layer == Layers.Player) {
            playerInside = true;

            if (activated) return;

            enabled = true;
            previusAngle = cam.position;
        }
    }

    private void OnTriggerExit(Collider c) {
        if (c.gameObject.layer == Layers.Player) {
            playerInside = false;
            enabled = false;
        }
    }

    public void OnRespawn() {
        currentUse = 0f;
        // From where the camera is now, so a player still inside counts only the movement after the
        // respawn.
        previusAngle = cam.position;
        if (activated) {
            foreach (IActivable ac in activableScripts) {
                ac.OnActivatorRestart();
            }
        }
        activated = false;
        enabled = playerInside;
    }
}
