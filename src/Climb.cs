/*
 * Climbing player state that alternates between hanging from a platform and jumping to the next
 * one, driven by the per-frame Move call. While grabbed, input moves the body along the platform
 * and is stopped at the platform's screen-space end points; a jump starts a wind-up timer, and
 * once it ends, gravity returns and a downward screen-space probe looks for a platform to catch.
 * The current platform lives on PlayerDot.instance so other code sees it. LateUpdate then snaps
 * the lead look transform to the platform's top and copies its yaw while the timer is below the
 * wind-up time.
 */
using UnityEngine;

public class Climb : MonoBehaviour, IPlayerState
{
  /// <summary>
  /// Seconds of jump wind-up. While currentJump is below this, Move holds the body still and
  /// LateUpdate keeps it aligned to the platform; a grab sets currentJump to -1 so alignment
  /// continues while hanging.
  /// </summary>
  private const float jumpAnimationTime = .66f;

  public float speed = 5;

  public Transform[] lookTransform;
  public Camera cam;
  private Platform platform { get { return PlayerDot.instance.platform; } set { PlayerDot.instance.platform = value; } }
  private ScaleInterpolator interpolator;
  private Rigidbody rig;
  private Animator anim;
  private Camera mainCam;
  private Transform platformPoint;

  Vector3 lookPosition;
  Vector3 position2D;
  Vector3 velocity;
  public bool grabbed;
  /// <summary>
  /// Jump timer that is also sent to the animator: 1 means free fall, 0.01 means a jump just
  /// started, -1 means grabbed.
  /// </summary>
  float currentJump;
  float currentJumpSide;
  float jumpSide;
  float relativeDirection;
  float distanceLookPosition;

  private void Awake()
  {
    interpolator = GetComponent<ScaleInterpolator>();
    rig = GetComponent<Rigidbody>();
    anim = GetComponent<Animator>();
    mainCam = Camera.main;
  }

  private void OnEnable()
  {
    PlayerDot.instance.shadow.gameObject.SetActive(false);
    grabbed = false;
    currentJump = 1;
    jumpSide = 0;
    currentJumpSide = 0;
    anim.SetBool(PlayerDot.HashPara.onGround, false);
    anim.SetBool(PlayerDot.HashPara.climb, true);
    anim.SetFloat(PlayerDot.HashPara.jump, 1);
    transform.rotation = Quaternion.LookRotation(mainCam.transform.parent.forward, mainCam.transform.parent.up);

    if (!platformPoint)
    {
      platformPoint = new GameObject("Climb Pos").transform;
    }

    if (cam)
    {
      cam.enabled = true;
      // XOR toggles the climb camera's layers in the main camera mask; when those layers are set
      // there, this clears them, and OnDisable's OR sets them back.
      mainCam.cullingMask ^= cam.cullingMask;
    }
  }

  private void OnDisable()
  {
    PlayerDot.instance.shadow.gameObject.SetActive(true);
    anim.SetBool(PlayerDot.HashPara.climb, false);
    anim.SetFloat(PlayerDot.HashPara.jump, rig.velocity.y);

    if (cam)
    {
      cam.enabled = false;
      mainCam.cullingMask |= cam.cullingMask;
    }
  }

  /// <summary>
  /// Needs at least one look transform, since the summed position is divided by the count.
  /// </summary>
  void PreviousPosition()
  {
    lookPosition = Vector3.zero;
    foreach (var lt in lookTransform)
    {
      lookPosition += lt.position;
    }
    lookPosition /= lookTransform.Length;
    // Screen-space start of the segment LookForPlatform tests, taken before this frame's velocity
    // is applied.
    position2D = mainCam.WorldToScreenPoint(lookPosition);
  }

  public void Move(Vector3 move, bool crouch, bool jump)
  {
    PreviousPosition();
    velocity = rig.velocity;
    // Sideways input in local space; its sign picks the jump side and it drives the forward
    // animator value.
    relativeDirection = transform.InverseTransformDirection(move).x;
    if (!grabbed) move *= speed;

    velocity.x = move.x;
    velocity.z = move.z;

    if (grabbed)
    {
      if (jump)
      {
        grabbed = false;
        currentJump = 0.01f;
        // A small input gives a straight jump: 0.05 gives 0, while -0.4 gives -1.
        jumpSide = (Mathf.Abs(relativeDirection) < .1f) ? 0 : Mathf.Sign(relativeDirection);
        currentJumpSide = 0;
      }
      else if (platform.activated)
      {
        CheckGrabLimit();
        velocity.y = move.y;
      }
      else
      {
        // The platform switched off under the player, so they drop with currentJump at 1 and
        // physics acts at once.
        grabbed = false;
        currentJump = 1;
        jumpSide = currentJumpSide = 0;
        rig.useGravity = true;
      }
    }
    else
    {
      currentJump += Time.deltaTime;
      if (currentJump >= jumpAnimationTime)
      {
        currentJumpSide = Mathf.MoveTowards(currentJumpSide, jumpSide, Time.deltaTime * 10);
        // In this file gravity is switched off only by a grab, so the first frame after the
        // wind-up restores it and launches upward with jumpPower.
        if (!rig.useGravity)
        {
          rig.useGravity = true;
          velocity.y = PlayerDot.instance.jumpPower;
        }
        // Adds three times gravity on top of the built-in one, so the fall runs at four times
        // gravity.
        rig.AddForce(Physics.gravity * 4 - Physics.gravity);
        LookForPlatform();
      }
      else velocity = Vector3.zero;
    }

    anim.SetFloat(PlayerDot.HashPara.forward, relativeDirection);
    anim.SetFloat(PlayerDot.HashPara.jump, currentJump);
    anim.SetFloat(PlayerDot.HashPara.jumpLeg, currentJumpSide);
    rig.velocity = velocity;
  }

  /// <summary>
  /// Endpoints are ordered by screen x: origin x 300 and end x 100 give a range of 100 to 300. A
  /// predicted next position at x 320 stops all movement and the sideways animation.
  /// </summary>
  private void CheckGrabLimit()
  {
    Vector3 op = platform.originPoint2D;
    Vector3 ep = platform.endPoint2D;
    Vector3 min, max;
    if (op.x <= ep.x) { min = op; max = ep; }
    else { min = ep; max = op; }

    Vector3 nextPosition = mainCam.WorldToScreenPoint(rig.position + velocity * Time.deltaTime);
    if (nextPosition.x < min.x || nextPosition.x > max.x)
    {
      velocity = Vector3.zero;
      relativeDirection = 0;
    }
  }


  private void LookForPlatform()
  {
    // Only while descending, so the rising part of a jump cannot grab.
    if (rig.velocity.y < 0)// not going up
    {
      // Probe point two frames of velocity ahead of the look position and one unit lower; the
      // screen segment from position2D to it is tested against platforms.
      Vector3 target = lookPosition + rig.velocity * Time.deltaTime * 2 + Vector3.down;
      Vector3 targetPos2D = mainCam.WorldToScreenPoint(target);
      Vector2 point;
      Platform platform = Platform.GetPlatformPlane(position2D, targetPos2D, out point);
      if (platform != null)
      {
        currentJump = -1;
        currentJumpSide = 0;
        grabbed = true;
        rig.useGravity = false;
        Vector3 platformPos = PlayerDot.GetPlatformPosition(point, platform);

        // Parented so the grab point moves with the platform.
        platformPoint.SetParent(platform.transform);
        platformPoint.position = platformPos;

        // Lowers the body by the look-to-body height, so the look transforms land on the grab
        // point: look 1.5 above the body and grab y 10 put the body at 8.5.
        platformPos.y -= (lookPosition.y - rig.position.y);

        interpolator.RefreshScale(transform.position, platformPos);
        transform.position = platformPos;
        rig.velocity = Vector3.zero;
        this.platform = platform;
      }
    }
  }

  private void LateUpdate()
  {
    // Requires a platform to be set, since it is read before any grab check.
    if (currentJump < jumpAnimationTime && platform.activated)
    {
      platformPoint.position = lookTransform[0].position;
      var localPos = platformPoint.localPosition;
      // Sets the grab point's height from the platform's scale and zeroes its local z; the body is
      // then shifted vertically so lookTransform[0] sits at that height.
      localPos.y = platform.transform.lossyScale.y * .5f;
      localPos.z = 0;
      platformPoint.localPosition = localPos;
      transform.Translate(Vector3.up * (platformPoint.position.y - lookTransform[0].position.y));
      var localEuler = transform.eulerAngles;
      localEuler.y = platform.transform.eulerAngles.y;
      transform.eulerAngles = localEuler;
    }
  }

  void OnDrawGizmos()
  {
    if (lookTransform.Length > 0)
    {
      Vector3 pos = lookTransform[0].position;
      Gizmos.color = Color.cyan;
      Gizmos.DrawSphere(pos, 0.1f);
    }
  }
}
