/*
 * Spawns pooled objects that travel along a path in this transform's local space, with x running
 * forward and y and z taken from two curves. A spawner draws from a static pool kept per level
 * index and adds an object only where the main camera cannot see it. Each object gets a Boat
 * component, which moves it and later returns it through RemoveBoat. activeBoats and boatCount
 * track what is out, and respawn or activator calls hand everything back. CloudsSpawner runs the
 * same logic on a separate cloud pool. In the editor, handle spheres made by GeneratePoints edit
 * the curves through UpdateCurve, which the gizmo drawing calls.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


/// <summary>
/// Pool held in a static field and tagged with the level index it was built for, so spawners in the
/// same level share one.
/// </summary>
public class BoatPoolManager : PoolManager {
    public static BoatPoolManager instance;

    protected int loadedFromLevel = -1000;

    protected BoatPoolManager(string[] resources) {
        Init(resources);
    }

    /// <summary>
    /// Replaces the static instance with a new pool on each call.
    /// </summary>
    public static void StartPool(int levelIndex, string[] resources) {
        instance = new BoatPoolManager(resources);
        instance.loadedFromLevel = levelIndex;
    }

    public bool InstanceFrom(int levelIndex) {
        if (loadedFromLevel == levelIndex) return true;
        return false;
    }

}

public class CloudPool : BoatPoolManager {
    /// <summary>
    /// Declared with new, so this field is separate from BoatPoolManager.instance and both pools
    /// can exist at once.
    /// </summary>
    public static new CloudPool instance;

    private CloudPool(string[] resources)
        : base(resources) {
    }

    public static new void StartPool(int levelIndex, string[] resources) {
        instance = new CloudPool(resources);
        instance.loadedFromLevel = levelIndex;
    }
}

public class BoatSpawner : MonoBehaviour, IActivable, IRespawn {

    public Transform start;
    public Transform end;
    public int maxBoats;
    public float boatSpeed;
    public float boatRotationSpeed;
    public float minDelayBetweeenBoats;
    public float maxDelayBetweeenBoats;

    public AnimationCurve curveY;
    public AnimationCurve curveZ;

    public bool preWarm;
    public bool randomRotation;
    public bool followCurveDirection;
    public bool customLocalRotation;

    public Vector3 localEulerAngles;

    public Transform boatParent;

    public bool iActivable;

    public string[] resourcesNames = new string[] { "Boat 1", "Boat 2", "Boat 3", "Boat 4" };
    public float resourcesScale = 1f;

    protected virtual void StartPool(int levelIndex) {
        // Builds a pool only when none exists or the current one was built for another index; the
        // first spawner in a level builds it and the rest reuse it.
        if (BoatPoolManager.instance == null || !BoatPoolManager.instance.InstanceFrom(levelIndex)) BoatPoolManager.StartPool(levelIndex, resourcesNames);
    }

    protected virtual GameObject GetFromPool() {
        return BoatPoolManager.instance.GetObject();
    }

    protected virtual void SaveToPool(GameObject go) {
        BoatPoolManager.instance.SaveObject(go);
    }

    private void OnLevelWasLoaded(int level) {
        StartPool(level);
    }

    // Spawners of either kind alive; both pools are shared by all of them.
    protected static int spawners;

    /// <summary>
    /// Clears the static pools once the last spawner goes, so the next scene builds its own.
    /// </summary>
    private void OnDestroy() {
        if (--spawners == 0) BoatPoolManager.instance = CloudPool.instance = null;
    }

    private List<GameObject> activeBoats = new List<GameObject>();

    protected void Awake() {
        // Makes z scale equal to x scale, so dividing curve z by scale.x here and by scale.z in
        // Boat and the gizmos gives the same result.
        Vector3 ls = transform.localScale;
        ls.z = ls.x;
        transform.localScale = ls;

        nextBoatTime = Random.Range(minDelayBetweeenBoats, maxDelayBetweeenBoats);
        spawners++;

        Respawn.AddToRespawnList(this, 0);
    }

    void Start() {
        // Elsewhere the pool comes from OnLevelWasLoaded with the loaded scene's index.
        if (Application.isEditor || SceneManager.sceneCount == 1) {
            StartPool(35496211);
        }

        Invoke("PreWarm", 1f);
    }

    private float nextBoatTime;
    private float boatCount;

    void Update() {

        nextBoatTime -= Time.deltaTime;

        // boatCount is a float but only ever steps by whole numbers.
        if (nextBoatTime < 0f && boatCount < maxBoats) {
            Vector3 v = start.localPosition;
            v.y = curveY.Evaluate(v.x);
            v.z = curveZ.Evaluate(v.x) / transform.localScale.x;

            // A spawn point the camera can see is not used; the check is retried in 1 s instead of
            // drawing a new random delay.
            if (OutsideCameraFrustum(transform.TransformPoint(v))) {
                AddBoat(v);
                
                nextBoatTime = Random.Range(minDelayBetweeenBoats, maxDelayBetweeenBoats);
            } else {
                nextBoatTime = 1f;
            }
            
        }
    }

    private void AddBoat(Vector3 localPos) {
        GameObject go = GetFromPool();

        // Unparenting first makes localScale a world scale, and SetParent keeps world scale by
        // default, so the object ends at resourcesScale whatever the parent's scale.
        go.transform.SetParent(null);
        go.transform.localScale = Vector3.one * resourcesScale;
        go.transform.SetParent(boatParent ? boatParent : transform);

        go.transform.position = transform.TransformPoint(localPos);

        Boat boat = go.GetComponent<Boat>();
        if (!boat) boat = go.AddComponent<Boat>();
        boat.spawner = this;

        if (randomRotation) {
            go.transform.rotation = Random.rotation;
        } else if (customLocalRotation) {
            go.transform.localEulerAngles = transform.localEulerAngles + localEulerAngles;
        } else {
            // Faces the spawner's right axis, flipped when scale.x is negative because local +x
            // then points along world -right, so the object faces the way it moves.
            go.transform.rotation = Quaternion.LookRotation(transform.right * Mathf.Sign(transform.localScale.x), transform.up);
        }

        boatCount++;
        activeBoats.Add(go);
    }

    /// <summary>
    /// Called by Boat once the object is past the end and off-screen.
    /// </summary>
    public void RemoveBoat(GameObject go) {
        SaveToPool(go);

        boatCount--;
        activeBoats.Remove(go);
    }

    public virtual bool OutsideCameraFrustum(Vector3 pos) {

        Vector3 v = Camera.main.WorldToScreenPoint(pos);

        // Visible means in front of the camera and within the screen widened by a quarter on each
        // side: on a 1920 px wide screen, x from -480 to 2400 counts as visible.
        if (v.z > 0f && v.x > -Screen.width * 0.25f && v.x < Screen.width * 1.25f && v.y > -Screen.height * 0.25 && v.y < Screen.height * 1.25f) return false;

        return true;
    }

    /// <summary>
    /// Fills the path from local x = -1 to 1 up front, stepping by a random delay times the local
    /// speed so spacing matches normal spawning: delays of 2–4 s with boatSpeed 0.1 and scale.x 1
    /// give steps of 0.2–0.4. Only off-screen points get an object.
    /// </summary>
    protected void PreWarm() {
        if (preWarm) {
            float x = -1f;

            while (x < 1f) {

                Vector3 v = new Vector3(x, curveY.Evaluate(x), curveZ.Evaluate(x) / transform.localScale.x);

                if (OutsideCameraFrustum(transform.TransformPoint(v))) {
                    AddBoat(v);
                }

                x += Random.Range(minDelayBetweeenBoats, maxDelayBetweeenBoats) * (boatSpeed / Mathf.Abs(transform.localScale.x));
            }

            nextBoatTime = Random.Range(minDelayBetweeenBoats, maxDelayBetweeenBoats);
        }
    }

    public void OnRespawn() {
        foreach (GameObject go in activeBoats) {
            SaveToPool(go);
        }

        boatCount = 0;
        activeBoats.Clear();

        if (gameObject.activeInHierarchy) {
            // Refills 1 s later and holds back normal spawning 2 s longer, but only when this
            // object is active.
            Invoke("PreWarm", 1f);
            nextBoatTime += 2f;
        }
    }

    private void OnDrawGizmos() {

        if (!gizmos) return;

        if (!start || !end) return;

        // Each editor redraw first runs UpdateCurve, so dragging a handle sphere reshapes the
        // curves live.
        UpdateCurve();

        const float div = 200;

        Vector3 pos = start.localPosition;
        Vector3 prevPos;
        float x = gizmosStart;
        float w = gizmosEnd - gizmosStart;

        pos.y = curveY.Evaluate(gizmosStart);
        pos.z = curveZ.Evaluate(gizmosStart) / transform.localScale.z;

        Gizmos.color = Color.yellow;
        x += w / div;
        // 200 segments from gizmosStart to gizmosEnd: with -1 and 1, each step is 0.01 in local x.
        for (; x < gizmosEnd + w / div; x += w / div) {
            prevPos = pos;
            pos.x = x;
            pos.y = curveY.Evaluate(x);
            pos.z = curveZ.Evaluate(x) / transform.localScale.z;
            Gizmos.DrawLine(transform.TransformPoint(prevPos), transform.TransformPoint(pos));
        }

        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(start.position, end.position);
    }

    [Range(-10, 10)]
    public float gizmosStart = -1f;
    [Range(-10, 10)]
    public float gizmosEnd = 1f;

    public bool gizmos;

    Transform zPoints;
    Transform yPoints;

    /// <summary>
    /// For each curve with two or more keys, this replaces the old handle group with a child group
    /// at identity and adds one SphereGizmo per key, in key order; UpdateCurve pairs child i with
    /// key i. Z handles take z from the key value, and Y handles take y from the curve.
    /// </summary>
    public void GeneratePoints() {
        if (curveZ.keys.Length > 1) {
            if (zPoints) DestroyImmediate(zPoints.gameObject);

            GameObject go = new GameObject("Z Points");
            zPoints = go.transform;

            zPoints.parent = transform;
            zPoints.localPosition = Vector3.zero;
            zPoints.localRotation = Quaternion.identity;
            zPoints.localScale = Vector3.one;

            Keyframe[] keys = curveZ.keys;
            for (int i = 0; i < keys.Length; i++) {
                Keyframe k = keys[i];
                go = new GameObject("Point " + i);
                go.AddComponent<SphereGizmo>();
                Transform sphere = go.transform;

                sphere.parent = zPoints;
                sphere.localRotation = Quaternion.identity;
                Vector3 v = Vector3.zero;
                v.x = k.time;
                v.y = curveY.Evaluate(k.time);
                v.z = k.value / (transform.localScale.z);
                sphere.localPosition = v;
            }

        }

        if (curveY.keys.Length > 1) {
            if (yPoints) DestroyImmediate(yPoints.gameObject);

            GameObject go = new GameObject("Y Points");
            yPoints = go.transform;

            yPoints.parent = transform;
            yPoints.localPosition = Vector3.zero;
            yPoints.localRotation = Quaternion.identity;
            yPoints.localScale = Vector3.one;

            Keyframe[] keys = curveY.keys;
            for (int i = 0; i < keys.Length; i++) {
                Keyframe k = keys[i];
                go = new GameObject("Point " + i);
                go.AddComponent<SphereGizmo>();
                Transform sphere = go.transform;

                sphere.parent = yPoints;
                sphere.localRotation = Quaternion.identity;
                Vector3 v = Vector3.zero;
                v.x = k.time;
                v.y = curveY.Evaluate(k.time);
                v.z = curveZ.Evaluate(k.time) / (transform.localScale.z);
                sphere.localPosition = v;
            }
        }
    }

    /// <summary>
    /// Reads each handle's local x back as its key's time, clamped between the neighbouring keys'
    /// times (or -1 and 1 at the ends), and its z or y back as the key value, snapping the other
    /// coordinate onto the other curve. With keys at -1, 0 and 1, dragging handle 1 to x = 1.3
    /// gives time 1.
    /// </summary>
    public void UpdateCurve() {
        if (zPoints) {
            int count = curveZ.length;
            // keys is a copy read once, so neighbour limits come from the times before this pass.
            Keyframe[] keys = curveZ.keys;

            for (int i = 0; i < count; i++) {
                Keyframe k = keys[i];
                Transform t = zPoints.GetChild(i);

                Vector3 v = t.localPosition;
                float value = v.x;
                value = Mathf.Clamp(value, i > 0 ? keys[i - 1].time : -1f, i < (count - 1) ? keys[i + 1].time : 1f);

                k.time = value;
                v.x = value; 

                v.y = curveY.Evaluate(value);
                // Undoes the division by scale.z used when placing the handle.
                k.value = v.z * transform.localScale.z;
                curveZ.MoveKey(i, k);

                t.localPosition = v;
            }
        }

        if (yPoints) {
            int count = curveY.length;
            Keyframe[] keys = curveY.keys;

            for (int i = 0; i < count; i++) {
                Keyframe k = keys[i];
                Transform t = yPoints.GetChild(i);

                Vector3 v = t.localPosition;
                float value = v.x;
                value = Mathf.Clamp(value, i > 0 ? keys[i-1].time : -1f, i < (count - 1) ? keys[i + 1].time : 1f);

                k.time = value;
                v.x = value;

                v.z = curveZ.Evaluate(value) / transform.localScale.z;
                k.value = v.y;
                curveY.MoveKey(i, k);

                t.localPosition = v;
            }
        }
    }

    public void OnActivatorEnter() {
        // Only spawners flagged iActivable react: they prewarm 1 s later and delay spawning by 2
        // s.
        if (iActivable) {
            Invoke("PreWarm", 1f);
            nextBoatTime += 2f;
        }
    }

    public void OnActivatorRestart() {
        if (iActivable) {
            // Drops a pending PreWarm before returning all objects.
            CancelInvoke();

            foreach (GameObject go in activeBoats) {
                SaveToPool(go);
            }

            boatCount = 0;
            activeBoats.Clear();
        }
    }
}

/// <summary>
/// Uses the cloud pool; its pool is started in Awake rather than Start, and it prewarms at once
/// instead of after 1 s.
/// </summary>
public class CloudsSpawner : BoatSpawner {

    /// <summary>
    /// When false, every point counts as off-screen, so clouds spawn in view and are returned at
    /// the first check past the end.
    /// </summary>
    public bool evaluateCameraFrustum;
    
    private void OnDestroy() {
        if (--spawners == 0) BoatPoolManager.instance = CloudPool.instance = null;
    }

    private void Awake() {
        base.Awake();
        if (Application.isEditor || SceneManager.sceneCount == 1) {
            // In the editor, or with only one scene loaded, the cloud pool is started here with a
            // fixed index, as the first scene gets no OnLevelWasLoaded.
            StartPool(361702);
        }
    }

    private void Start() {
        if (preWarm) PreWarm();
    }

    protected override void StartPool(int levelIndex) {
        if (CloudPool.instance == null || !CloudPool.instance.InstanceFrom(levelIndex)) CloudPool.StartPool(levelIndex, resourcesNames);
    }

    protected override GameObject GetFromPool() {
        return CloudPool.instance.GetObject();
    }

    protected override void SaveToPool(GameObject go) {
        CloudPool.instance.SaveObject(go);
    }

    public override bool OutsideCameraFrustum(Vector3 pos) {
        if (evaluateCameraFrustum) {
            return base.OutsideCameraFrustum(pos);
        } else {
            return true;
        }
    }
}
