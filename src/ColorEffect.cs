/*
 * Cycles a material's colour back and forth between initialColor and finalColor while enabled.
 * currentValue wraps over [0, 2) and the blend is |currentValue − 1|, so 0 shows finalColor, 1
 * shows initialColor and 2 shows finalColor again. Enabling resumes from the material's current
 * colour, and disabling can let the cycle run on to initialColor.
 */
using UnityEngine;
using System.Collections;

public class ColorEffect : MonoBehaviour {

    public Renderer renderer;

    public Color initialColor;
    public Color finalColor;

    public float changevelocity;
    public bool restartOnDisable;

    private float currentValue;
    private bool startLoop;

    private Material _material;

    private void Awake() {
        if (renderer == null)  renderer = GetComponent<Renderer>();

        // materials gives this renderer its own copy, so other users of the material keep their
        // colour.
        _material = renderer.materials[0];
    }

    private void initValues() {
        Color diff = finalColor - initialColor;
        float divider = Mathf.Sqrt(diff.r * diff.r + diff.b * diff.b + diff.g * diff.g + diff.a * diff.a);
        diff = finalColor - _material.color;
        // Distance from finalColor over the full distance: a material already at initialColor
        // gives 1, the initial end of the cycle.
        currentValue = Mathf.Sqrt(diff.r * diff.r + diff.b * diff.b + diff.g * diff.g + diff.a * diff.a) / divider;
        startLoop = false;
    }

    private void Update() {
        if (!startLoop) return;

        UpdateValue();
    }

    private void UpdateValue() {
        currentValue = Mathf.Repeat(currentValue + Time.deltaTime * changevelocity, 2f);
        _material.color = Color.Lerp(initialColor, finalColor, Mathf.Abs(currentValue - 1f));
    }

    private void OnEnable() {
        initValues();
        startLoop = true;
    }

    private void OnDisable() {
        startLoop = false;
        if (restartOnDisable) StartCoroutine(restoreColor());
    }

    private IEnumerator restoreColor() {
        // Steps until currentValue reaches 1 without overshooting, then sets initialColor exactly.
        while (currentValue > 1f || (currentValue < 1f && currentValue + Time.deltaTime * changevelocity < 1f)) {
            UpdateValue();
            yield return null;
        }

        _material.color = initialColor;
    }

}
