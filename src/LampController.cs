/*
 * Activating shows the lamp; on the first activation only, it is reparented to the model's right
 * hand with this object's local transform as the offset.
 */
using UnityEngine;

public class LampController : MonoBehaviour, IActivable
{
  public Transform lamp;
  public void Start()
  {

  }

  public void OnActivatorEnter()
  {
    lamp.gameObject.SetActive(true);
    // hacky way to only grab it once
    if (!enabled) return;
    enabled = false;

    lamp.parent = ModelSelectorSystem.GetCachedTransform(LookTransform.LookTarget.RightHand);
    lamp.localPosition = transform.localPosition;
    lamp.localRotation = transform.localRotation;
    lamp.localScale = transform.localScale;
  }

  public void OnActivatorRestart()
  {

  }
}
