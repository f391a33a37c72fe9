/*
 * Holds one character's lock state and keeps it in step with cloud data. GetUnlocked and
 * SetUnlocked map a model id to its cloud boolean. CheckModel merges the Purchases string, the
 * inspector flag and that boolean, and Unlock sets all of them and saves cloud storage. Update
 * scales the model between sizeSmall and sizeBig by its x position between two markers.
 */
using Trollpants.CloudOnce;
using UnityEngine;

public class RunnerModelUnlocker : MonoBehaviour
{
    public ModelSelectorSystem.CharacterModel model;
    [SerializeField]
    string modelName;
    [SerializeField]
    bool unlocked;

    public GameObject lockGraphic;
    public Transform leftPosition;
    public Transform rightPosition;
    UICenterOnClick centerOnClick;
    public Vector3 sizeBig = new Vector3(162f, 162f, 162f);
    public Vector3 sizeSmall = new Vector3(36f, 36f, 36f);
    public AnimationCurve lerpCurve;

    /// <summary>
    /// Recomputed in every Update from the markers, so values set elsewhere are overwritten.
    /// </summary>
    public float diff;
    public float dist;

    [SerializeField]
    float price = 0.99f;

    public static bool GetUnlocked(ModelSelectorSystem.CharacterModel model)
    {
        return GetUnlocked((int)model);
    }

    /// <summary>
    /// Ids 0, 1, 2, 5, 6, 7, 10, 11 and 12 have cloud flags; any other id reads as locked.
    /// </summary>
    public static bool GetUnlocked(int model)
    {
        switch (model)
        {
            case 0:
                return CloudVariables.MayanNative;
            case 1:
                return CloudVariables.MayanEagleWarrior;
            case 2:
                return CloudVariables.MayanSpaniardConqueror;
            case 5:
                return CloudVariables.CelticElvenScout;
            case 6:
                return CloudVariables.CelticDruid;
            case 7:
                return CloudVariables.CelticWilliamWallace;
            case 10:
                return CloudVariables.ChinaPeasant;
            case 11:
                return CloudVariables.ChinaSamurai;
            case 12:
                return CloudVariables.ChinaShaolin;
            default:
                return false;
        }
    }

    /// <summary>
    /// Models without a case here leave the cloud values unchanged.
    /// </summary>
    public static void SetUnlocked(ModelSelectorSystem.CharacterModel model)
    {
        switch (model)
        {
            case ModelSelectorSystem.CharacterModel.Mayan1:
                CloudVariables.MayanNative = true;
                break;
            case ModelSelectorSystem.CharacterModel.Mayan2:
                CloudVariables.MayanEagleWarrior = true;
                break;
            case ModelSelectorSystem.CharacterModel.Mayan3:
                CloudVariables.MayanSpaniardConqueror = true;
                break;
            case ModelSelectorSystem.CharacterModel.Celtic1:
                CloudVariables.CelticElvenScout = true;
                break;
            case ModelSelectorSystem.CharacterModel.Celtic2:
                CloudVariables.CelticDruid = true;
                break;
            case ModelSelectorSystem.CharacterModel.Celtic3:
                CloudVariables.CelticWilliamWallace = true;
                break;
            case ModelSelectorSystem.CharacterModel.China1:
                CloudVariables.ChinaPeasant = true;
                break;
            case ModelSelectorSystem.CharacterModel.China2:
                CloudVariables.ChinaSamurai = true;
                break;
            case ModelSelectorSystem.CharacterModel.China3:
                CloudVariables.ChinaShaolin = true;
                break;
        }
    }

    public int id
    {
        get { return (int)model; }
    }

    public bool Unlocked
    {
        get { return unlocked; }
    }

    public string ModelName
    {
        get { return modelName; }
    }

    public float Price
    {
        get { return price; }
    }

    void Awake()
    {
        centerOnClick = GetComponentInChildren<UICenterOnClick>();
        // A model marked unlocked in the inspector writes its cloud flag and saves at startup.
        if (unlocked)
            Unlock();
    }

    /// <summary>
    /// Only ever unlocks, never relocks. A '1' at position id of Purchases unlocks, so id 2 with
    /// "001" unlocks; ids past the string's end skip that check. An unlocked flag is then written
    /// to the cloud, and a set cloud flag unlocks locally.
    /// </summary>
    public void CheckModel()
    {
        var purchases = CloudVariables.Purchases;
        if (id < purchases.Length)
        {
            if (purchases[id].Equals('1'))
            {
                unlocked = true;
                lockGraphic.SetActive(false);
            }
        }

        if (unlocked)
            SetUnlocked(model);

        if (GetUnlocked(model))
        {
            unlocked = true;
            lockGraphic.SetActive(false);
        }
    }

    /// <summary>
    /// Every call also saves cloud storage.
    /// </summary>
    public void Unlock()
    {
        unlocked = true;
        lockGraphic.SetActive(false);
        SetUnlocked(model);
        Trollpants.CloudOnce.Cloud.Storage.Save();
    }

    public void Select()
    {
        centerOnClick.OnClick();
    }

    float left
    {
        get { return leftPosition.position.x; }
    }

    float right
    {
        get { return rightPosition.position.x; }
    }

    float pos
    {
        get { return transform.position.x; }
    }

    /// <summary>
    /// Maps x from the left marker (0) to the right marker (1), clamped, and shapes it with
    /// lerpCurve. Example: left 0, right 4 and x 1 give 0.25, so the scale sits at lerpCurve(0.25)
    /// between sizeSmall and sizeBig.
    /// </summary>
    void Update()
    {

        dist = right - left;
        diff = pos - left;
        float clampedDiff = Mathf.Clamp01(diff / dist);
        transform.localScale = Vector3.Lerp(sizeSmall, sizeBig, lerpCurve.Evaluate(clampedDiff));
    }
}
