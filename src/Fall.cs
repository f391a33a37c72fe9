/*
 * Falling player state that adds extra gravity, turns the body or character model toward a set
 * rotation, and steers horizontally. X is pulled toward a target transform chosen by sideways
 * raycasts against the Activator layer, and z toward posZ. Steering speed eases up from zero each
 * time the state is enabled. Enabling swaps in a physics material, shortens the capsule and
 * switches UI objects; disabling restores them.
 */
using UnityEngine;

public class Fall : MonoBehaviour, IPlayerState
{
  public bool useCharacterModel;
  public Transform rotationTransform;
  public float posZ;
  public float airControl = 10;
  public float rotationSpeed = 175;
  public float gravityMultiplier = 4;
  public PhysicMaterial material;

  public GameObject uiFall;
  public GameObject uiNormal;

  Rigidbody rig;
  Animator anim;
  Collider col;
  Quaternion lookRotation;
  float input;
  PhysicMaterial prevMat;
  Transform cam;
  private Transform characterModel;
  private Transform target;
  private float currentSpeed;
  private LayerMask mask;


  void Awake()
  {
    rig = GetComponent<Rigidbody>();
    anim = GetComponent<Animator>();
    col = GetComponent<Collider>();
    // The main camera's parent rig, used for directions and as the fallback target.
    cam = Camera.main.transform.parent;
    if (useCharacterModel)
    {
      characterModel = ModelSelectorSystem.GetCachedTransform();
    }
    // The Activator layer is the only layer the sideways raycasts can target.
    mask = LayerMask.GetMask(LayerMask.LayerToName(Layers.Activator));
  }

  void OnEnable()
  {
    anim.SetBool(PlayerDot.HashPara.onGround, false);
    anim.SetBool(PlayerDot.HashPara.fall, true);
    prevMat = col.material;
    col.material = material;
    // Faces opposite the rig's forward.
    lookRotation = Quaternion.LookRotation(-cam.forward, cam.up);
    currentSpeed = 0;
    // Until a raycast picks an object, x drifts toward the rig's x.
    target = cam;
    if (uiFall != null) uiFall.SetActive(true);
    if (uiNormal != null) uiNormal.SetActive(false);
    // Capsule shortened by the crouch factor for the fall and restored in OnDisable.
    PlayerDot.instance.capsule.height = PlayerDot.instance.capsuleHeight * PlayerDot.instance.advancedSettings.crouchHeightFactor;
  }

  private void OnDisable()
  {
    anim.SetBool(PlayerDot.HashPara.fall, false);
    col.material = prevMat;
    if (characterModel && rotationTransform) characterModel.localRotation = Quaternion.identity;
    PlayerDot.instance.capsule.height = PlayerDot.instance.capsuleHeight;
    if (uiFall != null) uiFall.SetActive(false);
    if (uiNormal != null) uiNormal.SetActive(true);
  }


  public void Move(Vector3 move, bool roll, bool jump)
  {
    if (!enabled) return;
    // Eases toward airControl: at 60 fps about 3.3% of the gap is closed per frame.
    currentSpeed = Mathf.Lerp(currentSpeed, airControl, Time.deltaTime * 2);
    // With the default multiplier of 4, this adds three times gravity on top of the built-in one.
    Vector3 grav = Physics.gravity * gravityMultiplier - Physics.gravity;
    rig.AddForce(grav);
    if (characterModel && rotationTransform)
    {
      characterModel.rotation = Quaternion.RotateTowards(characterModel.rotation, rotationTransform.rotation, rotationSpeed * Time.deltaTime);
    }
    else transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRotation, rotationSpeed * Time.deltaTime);

    // Jump steers right and roll steers left toward the first Activator-layer object within 100 units; if
    // nothing is hit the previous target is kept.
    if (jump) target = TryMove(cam.right);
    else if (roll) target = TryMove(-cam.right);
    Vector3 pos = transform.position;
    // Each axis moves at most currentSpeed times deltaTime per frame toward its goal.
    pos.x = Mathf.MoveTowards(pos.x, target.position.x, currentSpeed * Time.deltaTime);
    pos.z = Mathf.MoveTowards(pos.z, posZ, currentSpeed * Time.deltaTime);
    transform.position = pos;
  }
  private Transform TryMove(Vector3 dir)
  {
    RaycastHit hit;
    // Cast starts 0.25 units along dir from the player.
    if (Physics.Raycast(transform.position + dir * .25f, dir, out hit, 100, mask))
    {
      return hit.transform;
    }
    return target ?? cam;
  }
}
