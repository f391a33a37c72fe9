using UnityEngine;
using System;

/// <summary>
/// The player's default state and the run itself. Platforms are lines seen on screen: on ground the
/// character runs along the platform's right vector with its feet kept on the platform's screen line,
/// off it the character falls under gravity and lands on the first platform line its feet cross on
/// screen.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Animator))]
public class PlayerDot : Photon.MonoBehaviour, IPlayerState {
    public static PlayerDot instance;
    /// <summary>
    /// The remote player's copy in a race.
    /// </summary>
    public static PlayerDot other;

    public static bool IsInmune {
        get {
            return instance != null && instance.rolling;
        }
    }

    public static class HashPara {
        public static int forward = Animator.StringToHash("Forward");
        public static int customState = Animator.StringToHash("CustomState");
        public static int onGround = Animator.StringToHash("OnGround");
        public static int jump = Animator.StringToHash("Jump");
        public static int slide = Animator.StringToHash("Slide");
        public static int jumpLeg = Animator.StringToHash("JumpLeg");
        public static int touch = Animator.StringToHash("Touch");
        public static int pushpull = Animator.StringToHash("PushPull");
        public static int fall = Animator.StringToHash("Fall");
        public static int climb = Animator.StringToHash("Climb");
        public static int roll = Animator.StringToHash("Roll");
        public static int ttg = Animator.StringToHash("TransitionToGround");
    }

    public enum SpeedValue {
        Default,
        Custom
    }

    [Serializable]
    public class AdvancedSettings {
        public float crouchHeightFactor = 0.6f;
        public float jumpGraceTime = 0.15f;
    }

    [Serializable]
    public class Casos {
        public bool Solo4Ejes;
        public bool UnityRemote;
    }

    public AdvancedSettings advancedSettings = new AdvancedSettings();
    public Casos casos = new Casos();

    public float moveSpeed = 6;
    public float jumpPower = 10;
    public float gravityMultiplier = 2;
    [SerializeField]
    float defaultSpeedMultiplier = 1;
    public float rollTime = 0.6f;
    public float dashSpeed = 12;
    public Transform shadow;

    [HideInInspector]
    public bool onGround;
    [HideInInspector]
    public Platform platform;
    [HideInInspector]
    public bool autoJump;
    [HideInInspector]
    public bool pushPull;
    [HideInInspector]
    public float forwardInput;
    [HideInInspector]
    public float turnInput;
    [HideInInspector]
    public Rigidbody rig;
    [HideInInspector]
    public CapsuleCollider capsule;
    [HideInInspector]
    public float capsuleHeight;
    [HideInInspector]
    public Respawn respawn;

    bool active = true;
    public bool activate {
        get {
            return active;
        }
        set {
            active = value;
            if (!value && rig)
                rig.velocity = Vector3.zero;
        }
    }

    public float LastGroundTime { get; set; }

    float speedMultiplier;
    public float MoveSpeedMultiplier {
        get {
            return speedMultiplier;
        }
    }

    Animator anim;
    PlayerController controller;
    EnergyBar energy;
    ParticlesBehaviour particles;
    SoundCharacter sound;
    Camera cam;
    Vector3 capsuleCenter;
    bool rolling;
    bool dashing;
    float rollEnd;
    bool doubleJumped;
    Vector3 lastFeet;

    void Awake() {
        rig = GetComponent<Rigidbody>();
        capsule = GetComponent<CapsuleCollider>();
        anim = GetComponent<Animator>();
        controller = GetComponent<PlayerController>();
        energy = GetComponent<EnergyBar>();
        respawn = GetComponent<Respawn>();
        sound = GetComponent<SoundCharacter>();
        capsuleHeight = capsule.height;
        capsuleCenter = capsule.center;
        speedMultiplier = defaultSpeedMultiplier;
        autoJump = GlobalConfig.GetAutoJump();
        if (photonView != null && !photonView.isMine) {
            other = this;
            enabled = false;
            return;
        }
        instance = this;
        foreach (CustomBehaviour b in anim.GetBehaviours<CustomBehaviour>())
            b.Init(anim);
        particles = anim.GetBehaviour<ParticlesBehaviour>();
        if (particles)
            particles.Init(this, anim);
    }

    void Start() {
        cam = Camera.main;
        lastFeet = transform.position;
    }

    void FixedUpdate() {
        if (rolling && Time.time >= rollEnd)
            Roll(false);
    }

    /// <summary>
    /// One physics step of the run: move is the world direction and size of the input.
    /// </summary>
    public void Move(Vector3 move, bool roll, bool jump) {
        if (!activate || !enabled) {
            rig.velocity = Vector3.zero;
            return;
        }
        forwardInput = move.magnitude;
        turnInput = Vector3.Dot(move, cam.transform.right);
        Vector3 velocity = move * moveSpeed * speedMultiplier;
        if (move.sqrMagnitude > 0.01f)
            transform.rotation = Quaternion.LookRotation(new Vector3(move.x, 0, move.z));

        if (onGround && (!platform || !platform.activated))
            RemovePlatform();

        if (onGround) {
            LastGroundTime = Time.time;
            doubleJumped = false;
            rig.useGravity = false;
            if (roll && !rolling && UseEnergy(EnergyBar.EnergyAction.Roll))
                anim.CrossFadeInFixedTime(HashPara.roll, .1f);
            if (jump && (!rolling || UseEnergy(EnergyBar.EnergyAction.RollJump))) {
                Jump(velocity);
                return;
            }
            Vector3 next = transform.position + velocity * Time.deltaTime;
            Vector3 next2D = cam.WorldToScreenPoint(next);
            Vector3 o = platform.originPoint2D, e = platform.endPoint2D;
            Vector3 reach = Vector3.up * (next2D - cam.WorldToScreenPoint(transform.position)).magnitude;
            Platform after;
            Vector2 hit;
            if (next2D.x >= Mathf.Min(o.x, e.x) && next2D.x <= Mathf.Max(o.x, e.x)) {
                // Stays on the line: the feet follow the platform's screen line back into the world.
                next2D.y = Platform.GetPlaneY(next2D, o, e);
                Vector3 onLine = GetPlatformPosition(next2D, platform);
                rig.velocity = Time.deltaTime > 0 ? (onLine - transform.position) / Time.deltaTime : Vector3.zero;
            } else if (autoJump) {
                Jump(velocity);
                return;
            } else if ((after = Platform.GetPlatformPlane(next2D + reach, next2D - reach, out hit)) != null) {
                // A platform that starts where this one ends, within a step of the feet, takes them on as
                // if both were one.
                platform = after;
                rig.velocity = (GetPlatformPosition(hit, after) - transform.position) / Time.deltaTime;
            } else {
                RemovePlatform();
                rig.velocity = velocity;
            }
        } else {
            rig.useGravity = true;
            rig.AddForce(Physics.gravity * gravityMultiplier - Physics.gravity);
            velocity.y = rig.velocity.y;
            if (jump) {
                if (Time.time <= LastGroundTime + advancedSettings.jumpGraceTime) {
                    Jump(velocity);
                    return;
                }
                if (!doubleJumped && UseEnergy(EnergyBar.EnergyAction.DoubleJump)) {
                    doubleJumped = true;
                    Jump(velocity);
                    return;
                }
            }
            if (roll && !rolling && UseEnergy(EnergyBar.EnergyAction.Dash)) {
                StartRoll();
                dashing = true;
            }
            // A dash keeps its speed for the roll's time.
            if (dashing)
                velocity = move.normalized * dashSpeed + Vector3.up * velocity.y;
            rig.velocity = velocity;
            if (velocity.y <= 0)
                Land();
        }
        lastFeet = transform.position;
        UpdateAnimator();
    }

    bool UseEnergy(EnergyBar.EnergyAction action) {
        // Without a bar the ground actions are free and the air ones (dash, double jump) are not there.
        if (energy == null)
            return action == EnergyBar.EnergyAction.Roll || action == EnergyBar.EnergyAction.RollJump;
        return energy.UseEnergy(action);
    }

    void Jump(Vector3 velocity) {
        ActionsValues();
        onGround = false;
        rig.useGravity = true;
        velocity.y = jumpPower;
        rig.velocity = velocity;
        // Moving the ground time back by the grace period closes the window, so one press jumps once.
        LastGroundTime -= advancedSettings.jumpGraceTime;
        lastFeet = transform.position;
        anim.SetFloat(HashPara.jump, jumpPower);
        anim.SetFloat(HashPara.jumpLeg, Mathf.Repeat(Time.time, 1) < 0.5f ? 1 : -1);
    }

    /// <summary>
    /// Lands on the first platform whose screen line the feet cross from the last step to the end of this
    /// one, this step's fall included, both points seen through this step's camera (a camera that
    /// follows the feet keeps them still on screen).
    /// </summary>
    void Land() {
        Vector3 feet2D = cam.WorldToScreenPoint(transform.position + (rig.velocity + Physics.gravity * gravityMultiplier * Time.deltaTime) * Time.deltaTime);
        Vector2 hit;
        Platform p = Platform.GetPlatformPlane(cam.WorldToScreenPoint(lastFeet), feet2D, out hit);
        if (p == null)
            return;
        platform = p;
        onGround = true;
        doubleJumped = false;
        LastGroundTime = Time.time;
        Vector3 v = rig.velocity;
        v.y = 0;
        rig.velocity = v;
        rig.useGravity = false;
        rig.position = GetPlatformPosition(hit, p);
        if (particles)
            particles.UpdateLandParticle(p);
        if (sound)
            sound.ChangeSoundSet(p.soundSet);
    }

    void UpdateAnimator() {
        anim.SetFloat(HashPara.forward, forwardInput * speedMultiplier);
        anim.SetBool(HashPara.onGround, onGround);
        if (!onGround)
            anim.SetFloat(HashPara.jump, rig.velocity.y);
        else
            // The halves of the run cycle are the legs: its sign tells the steps which foot is down.
            anim.SetFloat(HashPara.jumpLeg, (Mathf.Repeat(anim.GetCurrentAnimatorStateInfo(0).normalizedTime, 1) < 0.5f ? 1 : -1) * forwardInput);
    }

    /// <summary>
    /// Writes the animator values an action starts from: any roll ends and the run values are set.
    /// </summary>
    public void ActionsValues() {
        if (rolling)
            Roll(false);
        anim.SetBool(HashPara.onGround, onGround);
        anim.SetFloat(HashPara.forward, forwardInput * speedMultiplier);
    }

    /// <summary>
    /// Called by the roll state once the animator is on the ground: immune and crouched for rollTime.
    /// </summary>
    public void StartRoll() {
        rolling = true;
        rollEnd = Time.time + rollTime;
        capsule.height = capsuleHeight * advancedSettings.crouchHeightFactor;
        capsule.center = capsuleCenter - Vector3.up * (capsuleHeight - capsule.height) / 2;
    }

    public void Roll(bool roll) {
        if (roll) {
            StartRoll();
            anim.CrossFadeInFixedTime(HashPara.roll, .1f);
        } else {
            rolling = dashing = false;
            capsule.height = capsuleHeight;
            capsule.center = capsuleCenter;
        }
    }

    public void SetSpeed(SpeedValue value, float multiplier) {
        speedMultiplier = value == SpeedValue.Default ? defaultSpeedMultiplier : multiplier;
    }

    public void RemovePlatform() {
        onGround = false;
        rig.useGravity = true;
        lastFeet = transform.position;
    }

    public void Reposition(Vector3 position) {
        transform.position = position;
        rig.velocity = Vector3.zero;
        if (rolling)
            Roll(false);
        platform = null;
        RemovePlatform();
    }

    void OnTriggerEnter(Collider c) {
        if (c.CompareTag("PushPull"))
            pushPull = true;
        else if (c.CompareTag("Touch") && controller)
            controller.OnTouchEnter();
    }

    void OnTriggerStay(Collider c) {
        if (controller)
            controller.grab = pushPull;
    }

    /// <summary>
    /// The world point on the platform's line that is seen at the given screen point: the point of
    /// the line nearest to the camera's ray through it.
    /// </summary>
    public static Vector3 GetPlatformPosition(Vector2 screenPoint, Platform platform) {
        Ray ray = Camera.main.ScreenPointToRay(screenPoint);
        Vector3 a = platform.lineOrigin.position;
        Vector3 u = platform.lineEnd.position - a;
        Vector3 v = ray.direction;
        Vector3 w = a - ray.origin;
        float uu = Vector3.Dot(u, u), uv = Vector3.Dot(u, v), vv = Vector3.Dot(v, v);
        float uw = Vector3.Dot(u, w), vw = Vector3.Dot(v, w);
        float d = uu * vv - uv * uv;
        float t = d < 1e-6f ? 0 : (uv * vw - vv * uw) / d;
        return a + u * Mathf.Clamp01(t);
    }
}
