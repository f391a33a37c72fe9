/*
 * Energy pool spent by player actions and refilled one unit at a time by a coroutine, with the UI
 * controller kept in step. Each unit takes energyBarRechargeDelay divided by maxEnergy seconds,
 * and each spend pauses refilling for rechargeDelayAfterUse.
 */
using UnityEngine;
using System.Collections;

public class EnergyBar : MonoBehaviour, IRespawn
{
  public enum EnergyAction
  {
    Roll,
    RollJump,
    Dash,
    DoubleJump
  }

  /// <summary>
  /// Indexed by the EnergyAction value cast to int, so element order must match the enum.
  /// </summary>
  [Header("Element 0 = Roll")]
  [Header("Element 1 = Roll Jump")]
  [Header("Element 2 = Dash")]
  [Header("Element 3 = Double Jump")]
  public int[] energyConsumption;
  public int maxEnergy;
  public float energyBarRechargeDelay;
  public float rechargeDelayAfterUse = .5f;
  [Range(0, 1)]
  public float barsWidth = .05f;
  private EnergyUIController ui { get { return EnergyUIController.instance; } }
  private int currentEnergy;
  private Coroutine reloadEnergy;
  private float currentUseDelay;

  private void Awake()
  {
    currentEnergy = maxEnergy;
    reloadEnergy = null;
    Respawn.AddToRespawnList(this);
    enabled = true;
  }

  private void Start()
  {
    ui.maxEnergy = maxEnergy;
  }

  public bool UseEnergy(EnergyAction action)
  {
    int consumption = energyConsumption[(int)action];
    // Refilling starts even when the spend fails; the handle is cleared when the bar is full, so
    // one coroutine runs at a time.
    if (reloadEnergy == null) reloadEnergy = StartCoroutine(ReloadEnergy());
    if (currentEnergy - consumption >= 0)
    {
      currentEnergy -= consumption;
      // The coroutine takes this negative value as its counter, delaying the next unit.
      currentUseDelay = - rechargeDelayAfterUse;
      ui.energyLoad = 0;
      ui.energy = currentEnergy;
      return true;
    }
    else
    {
      return false;
    }
  }

  private IEnumerator ReloadEnergy()
  {
    yield return new WaitForEndOfFrame();
    // With a 2 s delay and 10 max, each unit takes 0.2 s; after a spend the counter starts at
    // -0.5, so the next unit comes 0.7 s later.
    float rechargeDelay = energyBarRechargeDelay / maxEnergy;
    float currentDelay = 0;
    while (currentEnergy < maxEnergy)
    {
      if(currentUseDelay < 0)
      {
        currentDelay = currentUseDelay;
        currentUseDelay = 0;
      }
      else currentDelay += Time.deltaTime;
      ui.energyLoad = currentDelay / rechargeDelay;
      if (currentDelay >= rechargeDelay)
      {
        currentDelay = 0;
        currentEnergy++;
        ui.energy = currentEnergy;
      }
      yield return new WaitForEndOfFrame();
    }
    reloadEnergy = null;
  }

  public void OnRespawn()
  {
    currentEnergy = maxEnergy;
    if (reloadEnergy != null)
    {
      StopCoroutine(reloadEnergy);
      reloadEnergy = null;
      // Shows the load indicator as full once refilling is cut short.
      ui.energyLoad = 1;
    }
    ui.energy = currentEnergy;
  }
}
