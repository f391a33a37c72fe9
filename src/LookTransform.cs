/*
 * Per-model data read by ModelSelectorSystem when a character loads: the model enum, bone
 * transforms indexed by LookTarget, the avatar, the animator controller, and renderer materials.
 * Two methods marked as editor buttons fill the transform and renderer arrays from the hierarchy.
 */
using UnityEngine;
using System;

public class LookTransform : MonoBehaviour
{
  public enum LookTarget
  {
    Model,
    RightFoot,
    RightHand,
    LeftFoot,
    LeftHand,
    ItemPos
  }
  [Serializable]
  public class RenderersAndMaterials
  {
    public string name;
    public Renderer rend;
    public Material[] mats;

    public RenderersAndMaterials(Renderer r)
    {
      name = r.gameObject.name;
      rend = r;
      // Holds the shared materials; ModelSelectorSystem later swaps them for per-instance copies.
      mats = r.sharedMaterials;
    }
  }

  public ModelSelectorSystem.CharacterModel model;
  public Transform[] transforms;
  public Avatar avatar;
  public RuntimeAnimatorController anim;
  public RenderersAndMaterials[] rendAndMats;

  [EditorButton("Get Renderers")]
  private void GetRenderers()
  {
    Renderer[] rends = GetComponentsInChildren<Renderer>();
    rendAndMats = new RenderersAndMaterials[rends.Length];
    for (int a = 0; a < rends.Length; a++)
    {
      rendAndMats[a] = new RenderersAndMaterials(rends[a]);
    }
  }

  [EditorButton("Get Transforms")]
  private void GetTransforms()
  {
    // One slot per LookTarget value; the model slot is the second child.
    transforms = new Transform[6];
    transforms[(int)LookTarget.Model] = transform.GetChild(1);
    transforms[(int)LookTarget.RightFoot] = GetTransform("Right Foot", transform);
    transforms[(int)LookTarget.RightHand] = GetTransform("Right Hand", transform);
    transforms[(int)LookTarget.LeftFoot] = GetTransform("Left Foot", transform);
    transforms[(int)LookTarget.LeftHand] = GetTransform("Left Hand", transform);
    transforms[(int)LookTarget.ItemPos] = GetTransform("Item Position", transform);
  }

  /// <summary>
  /// Depth-first search by exact name that checks the node before its children and returns the
  /// first match, or null.
  /// </summary>
  private Transform GetTransform(string n, Transform t)
  {
    if (t.name.Equals(n)) return t;
    for (int a = 0; a < t.childCount; a++)
    {
      Transform r = GetTransform(n, t.GetChild(a));
      if (r != null) return r;
    }
    return null;
  }
}
