/*
 * Loads a character prefab under this object, points CopyPosition components at its bones,
 * restarts the Animator with the model's controller and avatar, and replaces each shared material
 * with a copy. The local owner, or an offline object, becomes the static instance, loads its own
 * selection and sends the index to other players in a buffered RPC. Remote copies load that index
 * and fade in once the other player's score reaches 10. FadeModel fades the model out, hides child
 * objects and, for the owner, moves the player below the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Photon;

public class ModelSelectorSystem : Photon.PunBehaviour
{
  public enum CharacterModel
  {
    Mayan1,
    Mayan2,
    Mayan3,
    Mayan4,
    Mayan5,
    Celtic1,
    Celtic2,
    Celtic3,
    Celtic4,
    Celtic5,
    China1,
    China2,
    China3,
    China4,
    China5,
    /// <summary>
    /// Lies outside the models index range.
    /// </summary>
    Null = -100
  }

  public static ModelSelectorSystem instance { get; private set; }
  public bool loadSelectedCharacter = true;
  public CharacterModel defaultCharacter;
  public GameObject[] models;
  public bool levelQueue;
  public bool levelStencil;
  public int queue;
  public int stencil;
  public CopyPosition down, up;
  public CopyPosition[] copyPositionFromModel;
  public LookTransform.LookTarget[] copyTarget;
  [HideInInspector]
  public GameObject currentModel;

  public Texture white;

  private LookTransform cachedTransforms;
  private Animator anim;
  private Dictionary<int, Material> mats;
  public Shader invisibleShader;
  public Color multiplyColor;

  public static string GetModelName()
  {
    return instance.currentModel.name;
  }

  public static Transform GetCachedTransform()
  {
    return instance.cachedTransforms.transform;
  }

  public static Transform GetCachedTransform(LookTransform.LookTarget target)
  {
    // Returns null with no instance; the other static getters expect one.
    return instance ? instance.cachedTransforms.transforms[(int)target] : null;
  }

  public static void ReloadModel()
  {
    if (instance != null)
    {
      instance.UnloadModel();
      instance.LoadModel();
    }
  }

  private void Awake()
  {
    anim = GetComponent<Animator>();
    // With no photon view the game is offline; remote copies skip this and wait for the RPC.
    if (photonView == null || photonView.isMine)
    {
      instance = this;
      LoadModel();
    }
  }

  void UnloadModel()
  {
    Destroy(currentModel);
    anim.enabled = false;
    // Disabled until LoadModel gives them new targets.
    for (int a = 0, b = copyPositionFromModel.Length; a < b; a++)
    {
      copyPositionFromModel[a].enabled = false;
    }
  }

  void LoadModel()
  {
    int selected = 0;
    if (loadSelectedCharacter) selected = GlobalConfig.SelectedModel();
    else selected = (int)defaultCharacter;
    LoadModel(selected);

  }

  void LoadModel(int selected, bool otherPlayer = false)
  {
    currentModel = Instantiate(models[selected]);
    Transform t = currentModel.transform;
    t.parent = transform;
    t.localPosition = Vector3.zero;
    t.localEulerAngles = Vector3.zero;
    t.localScale = Vector3.one;
    cachedTransforms = currentModel.GetComponent<LookTransform>();
    // Named after the LookTransform model value, which GetModelName returns.
    currentModel.name = System.Enum.GetName(typeof(CharacterModel), cachedTransforms.model);

    for (int a = 0, b = copyPositionFromModel.Length; a < b; a++)
    {
      CopyPosition copyPosition = copyPositionFromModel[a];
      // Parallel to copyPositionFromModel, so both arrays need the same length.
      copyPosition.target = cachedTransforms.transforms[(int)copyTarget[a]];
      copyPosition.enabled = true;
    }

    StartCoroutine(ChangeAnimator());

    // Keyed by the source material's instance id, so a material used by several renderers or slots
    // is copied once and shared by them.
    mats = new Dictionary<int, Material>();
    for (int a = 0; a < cachedTransforms.rendAndMats.Length; a++)
    {
      var rAndM = cachedTransforms.rendAndMats[a];
      for (int b = 0; b < rAndM.mats.Length; b++)
      {
        Material m;
        if (!mats.TryGetValue(rAndM.mats[b].GetInstanceID(), out m))
        {
          m = new Material(rAndM.mats[b]);
          m.name = m.name + " (Clone)";
          mats.Add(rAndM.mats[b].GetInstanceID(), m);
          // Queue and stencil go on the copies, leaving the prefab's materials unchanged.
          if (levelQueue) m.renderQueue = queue;
          if (levelStencil) m.SetInt("_Stencil", stencil);
        }
        // The array read from sharedMaterials is a copy, so it is edited and then assigned back.
        var mts = rAndM.rend.sharedMaterials;
        mts[b] = m;
        rAndM.rend.sharedMaterials = mts;
      }
    }
    if (otherPlayer)
    {
      StartCoroutine(OtherPlayerColors(mats));
    }
    if (photonView != null && photonView.isMine)
    {
      // OthersBuffered also delivers the choice to players who join later.
      photonView.RPC("LoadModelMultiplayer", PhotonTargets.OthersBuffered, selected);
    }
  }

  [PunRPC]
  void LoadModelMultiplayer(int selected)
  {
    if (photonView != null && !photonView.isMine)
    {
      if (selected < 0 || selected >= models.Length || models[selected] == null) return;
      // A later choice of the other player replaces the model loaded before.
      if (currentModel) UnloadModel();
      LoadModel(selected, true);
    }
  }

  /// <summary>
  /// Remote materials go to invisibleShader, tinted and at zero alpha, until the other player's
  /// score reaches 10. Alpha then rises by deltaTime per frame, a one second fade, before the saved
  /// shaders are restored by index.
  /// </summary>
  IEnumerator OtherPlayerColors(Dictionary<int, Material> mats)
  {
    var shaders = new System.Collections.Generic.List<Shader>();
    var max = mats.Count;
    var materials = System.Linq.Enumerable.ToArray(mats.Values);
    for (int a = 0; a < max; a++)
    {
      shaders.Add(materials[a].shader);
      materials[a].shader = invisibleShader;
      var c = materials[a].color;
      c *= multiplyColor;
      c.a = 0;
      materials[a].color = c;
    }
    while (PlayerScore.OtherPlayerScore < 10)
    {
      yield return null;
    }


    float alpha = 0;

    while (alpha < 1)
    {
      yield return null;
      alpha = Mathf.Min(alpha + Time.deltaTime, 1);
      foreach (var m in mats.Values)
      {
        var c = m.color;
        c.a = alpha;
        m.color = c;
      }
    }

    for (int a = 0; a < max; a++)
    {
      materials[a].shader = shaders[a];
    }
  }




  /// <summary>
  /// Assigns the controller and avatar, clears them a frame later, and reassigns them after another
  /// frame before enabling the Animator and notifying LevelGenerator.
  /// </summary>
  IEnumerator ChangeAnimator()
  {
    anim.runtimeAnimatorController = cachedTransforms.anim;
    anim.avatar = cachedTransforms.avatar;
    yield return null;
    anim.runtimeAnimatorController = null;
    anim.avatar = null;
    yield return null;
    anim.runtimeAnimatorController = cachedTransforms.anim;
    anim.avatar = cachedTransforms.avatar;
    anim.enabled = true;
    LevelGenerator.OnModelLoaded();
  }

  public void FadeModel()
  {
    StartCoroutine(StartFadeModel());
  }

  IEnumerator StartFadeModel()
  {
    var materials = System.Linq.Enumerable.ToArray(mats.Values);
    var max = materials.Length;
    for (int a = 0; a < max; a++)
    {
      materials[a].shader = invisibleShader;
    }

    var alpha = 1f;
    while (alpha > 0)
    {
      yield return null;
      // Unscaled time keeps the fade running at any time scale; at 4 per second it lasts 0.25 s.
      alpha = Mathf.Max(alpha - Time.unscaledDeltaTime * 4, 0);
      foreach (var m in mats.Values)
      {
        var c = m.color;
        c.a = alpha;
        m.color = c;
      }
    }
    yield return new WaitForFixedSeconds(1);
    SetActiveOnGameStateChange[] comps = GetComponentsInChildren<SetActiveOnGameStateChange>();
    foreach (var comp in comps) comp.gameObject.SetActive(false);

    PlayerName playerName = GetComponentInChildren<PlayerName>();
    playerName.gameObject.SetActive(false);

    if (photonView.isMine)
    {
      // The master client ends up at (0, -100, 0), the other player at (-100, -100, 0).
      Vector3 newPos = Vector3.down * 100;
      if (!PhotonNetwork.isMasterClient)
      {
        newPos += Vector3.left * 100;
      }
      PlayerDot.instance.Reposition(newPos);
      transform.eulerAngles = Vector3.up * 180;
      FollowCharacter.MyPlayerDied(newPos);
    }

    // Leaves the model as a white, tinted shape at half alpha.
    foreach (var m in mats.Values)
    {
      m.mainTexture = white;
      var c = m.color * multiplyColor;
      c.a = 0.5f;
      m.color = c;
    }
  }


  public static GameObject GetModel(CharacterModel selected)
  {
    return GetModel((int)selected);
  }

  public static GameObject GetModel(int selected)
  {
    // Returns a new instance, or null for an out-of-range index or an empty slot.
    if (selected < 0 || selected >= instance.models.Length) return null;
    return instance.models[selected] != null ? Instantiate(instance.models[selected]) : null;
  }

  public static bool IsAvaliable(int model)
  {
    if (model < 0 || model >= instance.models.Length) return false;
    return instance.models[model] != null;
  }

  public static bool AllModelsUnlocked()
  {
    // Empty slots are skipped, so the result is true when every filled slot is unlocked.
    for (int a = instance.models.Length, i = 0; i < a; i++)
    {
      if (IsAvaliable(i) && !RunnerModelUnlocker.GetUnlocked(i)) return false;
    }
    return true;
  }
}
