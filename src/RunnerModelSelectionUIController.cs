/*
 * Runs the character picker. Awake restores the saved choice, collects a RunnerModelUnlocker for
 * each entry of models and refreshes lock state from cloud data. That refresh runs again whenever
 * the cloud loads or its Purchases value changes. As models pass the trigger, Identify makes the
 * entering one current and updates the name, price and buttons. OnUnlock starts a store purchase
 * that completes through GetID and OnPurchased; OnSelect and OnBack save the choice and slide the
 * holder away. The current model and the unlocker array are static, so UnlockModelAndSelect and
 * OnRestored can change them from outside.
 */
using System.Collections;
using Trollpants.CloudOnce;
using UnityEngine;
using UnityEngine.Events;

public class RunnerModelSelectionUIController : MonoBehaviour, IPurchaseListener, ITriggerIdentifier
{
    public Transform center;
    public Transform holder;
    public Transform[] models;

    public Transform exit;

    public float accel = 1f;
    public float maxSpeed = 1f;
    public float delay = 1f;

    public UILabel modelNameLabel;
    public UILabel priceLabel;
    public GameObject unlockButton;
    public GameObject selectButton;
    public IdentifyTriggerTarget trigger;

    public float snapSpeed;

    /// <summary>
    /// Id of the current model; it serves both as a CharacterModel value and as an index into
    /// models, so the two numberings must agree.
    /// </summary>
    static int selected;



    private Vector2 currentPos;
    private Vector2 lastPos;
    private float speed;
    private static RunnerModelUnlocker selectedModel;
    private static RunnerModelSelectionUIController instance;
    Coroutine coroutine;

    /// <summary>
    /// One entry per element of models, in the same order, with null where the element is missing.
    /// </summary>
    private static RunnerModelUnlocker[] modelUnlockers;

    void Awake()
    {
        instance = this;
        selected = GlobalConfig.SelectedModel();
        // The saved id is used directly as an index into models.
        selectedModel = models[selected].GetComponent<RunnerModelUnlocker>();
        modelNameLabel.text = Localization.Get(selectedModel.ModelName);
        unlockButton.SetActive(!selectedModel.Unlocked);
        selectButton.SetActive(selectedModel.Unlocked);

        int l = models.Length;

        trigger.AddTriggerIdentifier(this);

        modelUnlockers = new RunnerModelUnlocker[l];
        for (int i = 0; i < l; ++i)
        {
            modelUnlockers[i] = models[i] != null ? models[i].GetComponent<RunnerModelUnlocker>() : null;
        }

        holder.position = exit.position;

        // Lock state is checked once from the cloud values already loaded, before the events are
        // hooked up.
        OnCloudLoadComplete(true);

        Cloud.OnCloudLoadComplete += OnCloudLoadComplete;
        Cloud.OnNewCloudValues += OnNewCloudValues;
    }

    void OnCloudLoadComplete(bool success)
    {
        if (success)
        {
            foreach (var item in modelUnlockers)
            {
                if (item != null)
                    item.CheckModel();
            }

            // Saves so any unlock copied into cloud variables by CheckModel is stored.
            Cloud.Storage.Save();
        }
        else
            Debug.LogError("Error al cargar de la nube.");
    }

    void OnNewCloudValues(string[] val)
    {
        for (int i = 0; i < val.Length; ++i)
        {
            // Only a change to Purchases triggers a recheck.
            if (val[i].Equals("Purchases"))
            {
                OnCloudLoadComplete(true);
                break;
            }
        }
    }

    public void Identify(IdentifyTrigger c, bool enter)
    {
        // Ignored while the picker is hidden or sliding.
        if (!enabled || coroutine != null)
            return;

        if (enter)
        {
            var mod = ((IdentifyTriggerTarget)c).Target.GetComponent<RunnerModelUnlocker>();
            if (mod != null)
            {
                RunnerUISound.PlaySelectionCharacterSound();
                selectedModel = mod;
                selected = mod.id;
                modelNameLabel.text = Localization.Get(mod.ModelName);
                priceLabel.text = "$" + mod.Price;
                unlockButton.SetActive(!mod.Unlocked);
                selectButton.SetActive(mod.Unlocked);
            }
        }
    }

    /// <summary>
    /// Model being bought; a non-null value blocks a second purchase until OnPurchased clears it.
    /// </summary>
    RunnerModelUnlocker purchasingID;

    public void OnUnlock()
    {
        if (purchasingID != null)
            return;
        purchasingID = selectedModel;
        IAPManager.PurchaseProduct(this);
    }

    public void OnSelect()
    {
        // A locked model is not saved, but the model is reloaded and the picker closes either way.
        if (selectedModel.Unlocked)
            GlobalConfig.SaveSelectedModel(selected);
        ModelSelectorSystem.ReloadModel();
        OnBack();
    }

    public void OnBack()
    {
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = StartCoroutine(ShowHide(exit.position, true));
    }

    public void ShowModelSelection()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
        coroutine = StartCoroutine(ShowHide(exit.position, false));
    }

    /// <summary>
    /// Hiding eases the holder toward pos, each frame closing ten times deltaTime of the remaining
    /// gap, until x is within 0.005; then the holder's grandparent is deactivated and this
    /// component disabled. Example: at 60 fps about a sixth of the gap closes per frame. Showing
    /// waits 0.1 s, re-enables input and centres the current model.
    /// </summary>
    IEnumerator ShowHide(Vector3 pos, bool disable = false)
    {
        if (disable)
        {
            var diff = pos - holder.position;
            while (Mathf.Abs(diff.x) > 0.005f)
            {
                holder.position += diff * Time.deltaTime * 10f;
                yield return null;
                diff = pos - holder.position;
            }
            coroutine = null;
            if (disable)
            {
                holder.parent.parent.gameObject.SetActive(false);
                enabled = false;
            }
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            enabled = true;
            coroutine = null;
            selectedModel.Select();
        }
    }

    public static void UnlockModelAndSelect(int model)
    {
        // Ids at or beyond the unlocker count are ignored; the unlocked model becomes current
        // without being saved to GlobalConfig.
        if (model < modelUnlockers.Length)
        {
            selected = model;
            selectedModel = modelUnlockers[model];
            selectedModel.Unlock();

            // Each unlock adds 20 to the achievement's progress until it is unlocked.
            if (!Trollpants.CloudOnce.Achievements.Unlock5Characters.IsUnlocked)
                Trollpants.CloudOnce.Achievements.Unlock5Characters.Increment(20d + Trollpants.CloudOnce.Achievements.Unlock5Characters.Progress);
        }
    }

    //The following are to test the cloud data.
    [EditorButton]
    public void EraseCloudData()
    {
        Cloud.Storage.DeleteAll();
    }

    [EditorButton]
    public void EraseLocalData()
    {
        PlayerPrefs.DeleteAll();
    }

    #region IPurchaseListener Members

    public string GetID()
    {
        // The store id comes from the model being bought, so it is only meaningful between
        // OnUnlock and OnPurchased.
        return IAPManager.GetNonConsumible(purchasingID.model);
    }

    public void OnPurchased(bool success)
    {
        if (purchasingID != null)
        {
            if (success)
            {
                purchasingID.Unlock();
                // The buttons follow the model shown now, which may not be the one bought.
                unlockButton.SetActive(!selectedModel.Unlocked);
                selectButton.SetActive(selectedModel.Unlocked);

                if (!Trollpants.CloudOnce.Achievements.Unlock5Characters.IsUnlocked)
                    Trollpants.CloudOnce.Achievements.Unlock5Characters.Increment(20d + Trollpants.CloudOnce.Achievements.Unlock5Characters.Progress);
            }
            // Cleared on both success and failure, so another purchase can start.
            purchasingID = null;
        }
        else
        {
            Debug.LogError("Purchasing model is null");
        }
    }

    /// <summary>
    /// Unlocks a model restored from earlier purchases and refreshes the buttons only if it is the
    /// one shown; needs Awake to have set instance.
    /// </summary>
    public static void OnRestored(ModelSelectorSystem.CharacterModel model)
    {
        int modelInt = (int)model;
        if (modelUnlockers != null && modelUnlockers.Length > modelInt)
        {
            var mod = modelUnlockers[modelInt];
            if (mod != null)
            {
                mod.Unlock();
                if (mod.Equals(selectedModel))
                {
                    instance.unlockButton.SetActive(false);
                    instance.selectButton.SetActive(true);
                }
            }
        }
    }

    #endregion
}
