/*
 * Draws the energy HUD: one tweened segment per energy point, a numeric label, a color shared by
 * all bar textures, and a vertical load indicator. The properties are write-only. maxEnergy should
 * be set first, because the energy setter loops only up to the stored maximum and compares each
 * new value with the last one to trigger the overflow effect.
 */
using UnityEngine;

public class EnergyUIController : MonoBehaviour 
{
    public static EnergyUIController instance;
    public UITexture energyIndicator;
    public UILabel energyLabel;

    public UIPlayTween[] tweens;
    public UIPlayTween energyBarOverflow;

    public Color[] colors;
    public int[] colorsIndex;
    public UITexture[] barsColors;

	/// <summary>
	/// Segments at index value and above are deactivated; for example, value 3 with 5 tweens hides
	/// tweens 3 and 4. The current energy is reset to the new maximum.
	/// </summary>
	public int maxEnergy
    {
        set
        {
            for(int iter = 0; iter < tweens.Length; iter++)
            {
                if(iter > (value - 1))
                {
                    tweens[iter].gameObject.SetActive(false);
                }
            }
            _maxEnergy = value;
            _energy = value;
        }
    }

	public int energy
    {
        set
        {
            energyLabel.text = string.Empty + value;
            // Segments below value play forward (filled) and the rest play in reverse (emptied);
            // for example, value 2 with max 4 gives forward, forward, reverse, reverse.
            for (int iter = 0; iter < _maxEnergy; iter++)
            {
                if (iter <= (value - 1))
                {
                    tweens[iter].playDirection = AnimationOrTween.Direction.Forward;
                }
                else if(iter > (value - 1))
                {
                    tweens[iter].playDirection = AnimationOrTween.Direction.Reverse;
                }
                tweens[iter].Play(true);
            }
            // The overflow effect plays only when energy rises above the previous value.
            if(value > _energy && energyBarOverflow != null)
            {
                energyBarOverflow.Play(true);
            }
            // The first colorsIndex entry that is at least value picks the color; for example,
            // with {1,3,5} and value 2 it picks colors[1]. If value exceeds every entry, the color
            // stays as it was. Each texture keeps its own alpha.
            for (int c = 0; c < colorsIndex.Length; c++)
            {
                if(value <= colorsIndex[c])
                {
                    foreach(UITexture t in barsColors)
                    {
                        Color newCol = colors[c];
                        newCol.a = t.color.a;
                        t.color = newCol;
                    }
                    break;
                }
            }
            _energy = value;
        }
    }

    public float energyLoad
    {
        set
        {
            Vector3 scale = energyIndicator.transform.localScale;
            // The load fraction is clamped to 0..1 and drives only the indicator's Y scale.
            scale.y = Mathf.Clamp01(value);
            energyIndicator.transform.localScale = scale;
        }
    }

    private int _maxEnergy;
    private int _energy;

    void Awake()
    {
        instance = this;
    }
}
