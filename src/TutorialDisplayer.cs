/*
 * Shows a tutorial panel with one combo object active at a time, through static calls on the last
 * instance woken.
 */
using UnityEngine;

public class TutorialDisplayer : MonoBehaviour
{
    static TutorialDisplayer instance;

    public GameObject panel;
    public GameObject[] combos;

    int current;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        instance.current = 0;
        instance.panel.SetActive(true);
        instance.ShowCurrent();
    }

    public static void Hide()
    {
        instance.panel.SetActive(false);
    }

    public static void NextCombo()
    {
        instance.current++;
        instance.ShowCurrent();
    }

    void ShowCurrent()
    {
        // Once current passes the end, every combo is hidden.
        for (int i = 0; i < combos.Length; i++)
            combos[i].SetActive(i == current);
    }
}
