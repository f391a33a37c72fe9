/*
 * Moves a pooled object along its spawner's path in the spawner's local space. Each frame it steps
 * forward along local x, takes local y and z from the spawner's two curves at the current x, and
 * eases its rotation toward the target. Past the end point it hands itself back once off-screen.
 */
using UnityEngine;

public class Boat : MonoBehaviour {

    private float movSpeed;
    private float rotSpeed;

    private BoatSpawner _spawner;

    private AnimationCurve curveY;
    private AnimationCurve curveZ;

    /// <summary>
    /// Must be set before the first LateUpdate. Dividing by |scale.x| keeps world speed at
    /// boatSpeed: boatSpeed 2 with scale.x 4 gives 0.5 local units per second.
    /// </summary>
    public BoatSpawner spawner {
        set {
            movSpeed = value.boatSpeed / Mathf.Abs(value.transform.localScale.x);
            rotSpeed = value.boatRotationSpeed;

            curveY = value.curveY;
            curveZ = value.curveZ;

            _spawner = value;
        }
    }

    private Vector3 position {
        get {
            return _spawner.transform.InverseTransformPoint(transform.position);
        }
        set {
            transform.position = _spawner.transform.TransformPoint(value);
        }
    }

    private void LateUpdate() {
        
        Vector3 pos = this.position;

        float dist = movSpeed * Time.deltaTime;

        Vector3 target = pos + Vector3.right * dist;

        target.y = curveY.Evaluate(pos.x);
        target.z = curveZ.Evaluate(pos.x) / _spawner.transform.localScale.z;

        // Back to world units for MoveTowards: 0.5 × 0.1 s = 0.05 local becomes 0.2 world.
        dist *= Mathf.Abs(_spawner.transform.localScale.x); // for the position evaluation

        target = _spawner.transform.TransformPoint(target);

        Vector3 newPosition = Vector3.MoveTowards(transform.position, target, dist);

        if (_spawner.followCurveDirection && dist != 0f) {
            Vector3 v = target - transform.position;

            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(v), rotSpeed * Time.deltaTime);
        }

        transform.position = newPosition;

        TryDespawn();
    }

    /// <summary>
    /// Starts at 0, so the first frame past the end checks at once; later checks come at most once
    /// a second.
    /// </summary>
    private float askDelay = 0;

    private void TryDespawn() {
        if (position.x < _spawner.end.localPosition.x) return;

        askDelay -= Time.deltaTime;
        if(askDelay < 0) {
            if (_spawner.OutsideCameraFrustum(transform.position)) {
                _spawner.RemoveBoat(gameObject);
            }
            askDelay = 1f;
        }

    }


}
