/*
 * Drops this object onto the player and kills them on contact. The first OnActivatorEnter only
 * arms it by enabling the component; a later one drops it after a random 0–2 s delay by making the
 * Rigidbody non-kinematic with a small random tilt. Its first collision while armed either
 * activates the child Platform, holding the object still, or swaps the box collider for the mesh
 * collider and frees all constraints. OnRespawn restores pose, colliders and the frozen kinematic
 * body, and keeps it armed if it was enabled.
 */
using UnityEngine;

public class EstalactitaController : MonoBehaviour, IActivable, IRespawn {
    private bool activated;

    Platform platform;
    Rigidbody rig;
    MeshCollider meshCollider;
    BoxCollider boxCollider;
    // Kept in the parent's space, so the place moves with the module it is in.
    Vector3 originalLocal;
    Vector3 originalPosition { get { return transform.parent.TransformPoint(originalLocal); } set { originalLocal = transform.parent.InverseTransformPoint(value); } }
    Vector3 originalRotation;

    private void Awake() {
        originalPosition = transform.position;
        originalRotation = transform.eulerAngles;
        meshCollider = GetComponent<MeshCollider>();
        boxCollider = GetComponent<BoxCollider>();
        rig = transform.GetComponent<Rigidbody>();
        platform = GetComponentInChildren<Platform>();

        boxCollider.enabled = true;
        if (platform) platform.activated = false;
        else meshCollider.enabled = false;

        Respawn.AddToRespawnList(this, 0);
        enabled = false;
    }

    private void Start() {
        
    }

    public void OnRespawn() {
        transform.position = originalPosition;
        transform.eulerAngles = originalRotation;
        boxCollider.enabled = true;

        if (platform) platform.activated = false;
        else meshCollider.enabled = false;

        activated = enabled;

        rig.isKinematic = true;
        // Until a collision only Y movement is allowed, so the object falls straight down.
        rig.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
    }

    public void OnActivatorEnter() {
        if (!enabled) {
            enabled = activated = true;
        } else {
            Invoke("StartFalling", Random.value * 2);
        }
    }

    public void OnActivatorRestart() {
        CancelInvoke();
        rig.isKinematic = true;
    }

    private void StartFalling() {
        rig.isKinematic = false;
        // Tilts the object by up to 5 degrees either way about x and z.
        transform.eulerAngles += (Random.value * 10 - 5) * Vector3.forward + (Random.value * 10 - 5) * Vector3.right;
    }

    private void OnCollisionEnter(Collision c) {
        if (activated) {
            if (c.gameObject.layer == Layers.Player) c.gameObject.SendMessage("PlayerKilled", false, SendMessageOptions.DontRequireReceiver);
            if (platform) {
                ActivePlatform();
            } else {
                SwapCollider();
            }
            activated = false;
        }
    }

    private void ActivePlatform() {
        platform.activated = true;
        rig.isKinematic = true;

        VibrationController.Vibrate(.25f, 1f, 0f);
        CameraShake.Shake(.25f);
    }

    private void SwapCollider() {
        rig.constraints = RigidbodyConstraints.None;
        boxCollider.enabled = false;
        meshCollider.enabled = true;
    }
}
