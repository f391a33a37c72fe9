using UnityEngine;

// The tutorial: its sections as Resources prefabs, a section per move the prompts teach, chained by
// name; the panel that shows the move of the section the player is in; the left and right prompts the
// tutorial controller plays; the hint texts; the config menu's reset. A section is 30 units of ground:
// its prompt area slows time until the move is made, and its pass trigger lies where only the move
// takes the player. Missing it runs the player on to the repeat of the section, placed at the end.
public static partial class Scenes
{
    public const float SectionLength = 30f;

    // The sections in play order, and what the panel says in each.
    public static readonly string[] TutorialSections = { "Tutorial Jump", "Tutorial Roll", "Tutorial Roll Jump", "Tutorial Double Jump", "Tutorial Dash", "Tutorial Perspective" };
    public static readonly string[] TutorialCombos =
    {
        "Jump: when time slows, tap the right side",
        "Roll under the bar: when time slows, tap the left side",
        "Roll, then jump while rolling: tap the left side, then the right side",
        "Double jump: jump, then tap the right side again in the air",
        "Dash: jump, then tap the left side in the air",
        "Tilt the phone towards you: the far ground lines up with yours",
    };

    public static void RegisterTutorial()
    {
        Resources.Register(TutorialSections[0], () => Section(0, s =>
        {
            Modules.Area(s, "Action Jump", new Vector3(10f, 0f, 0f), new Vector3(4f, 0.3f, 2f));
            return Pass(s, new Vector3(14f, 4.5f, 0f), new Vector3(4f, 3f, 2f));
        }));
        // The bar stops a standing player; a rolling one passes under it.
        Resources.Register(TutorialSections[1], () => Section(1, s =>
        {
            Modules.Area(s, "Action Roll", new Vector3(10f, 0f, 0f), new Vector3(4f, 0.3f, 2f));
            Transform bar = Modules.Child("Low Bar", s, new Vector3(12.5f, 2.25f, 0f));
            bar.gameObject.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 2f);
            return Pass(s, new Vector3(14.5f, 0f, 0f), new Vector3(1f, 0.3f, 2f));
        }));
        // The jump prompt only starts for a player who is still rolling when entering it; the jump lands
        // on a higher platform, whose end is where the run goes on, and the pass lies far along it, once
        // time has come back from the prompt's slow motion.
        Resources.Register(TutorialSections[2], () => Section(2, s =>
        {
            Modules.Area(s, "Action Roll", new Vector3(9.15f, 0f, 0f), new Vector3(2.3f, 0.3f, 2f));
            Modules.Area(s, "Action RollJump", new Vector3(12.45f, 0f, 0f), new Vector3(2.5f, 0.3f, 2f));
            Modules.Line(s, 14f, SectionLength, 2f, Modules.Surface());
            s.GetComponent<TutorialController>().endPointPass.localPosition = new Vector3(SectionLength, 2f, 0f);
            return Pass(s, new Vector3(SectionLength - 2f, 3f, 0f), new Vector3(2f, 1f, 2f));
        }));
        // The platform lies above a jump's reach: only the double jump, prompted in the air above the
        // ground's reach, lands on it; the pass lies along it.
        Resources.Register(TutorialSections[3], () => Section(3, s =>
        {
            Modules.Area(s, "Action Jump", new Vector3(8f, 0f, 0f), new Vector3(4f, 0.3f, 2f));
            Modules.Area(s, "Action DoubleJump", new Vector3(13f, 4f, 0f), new Vector3(6f, 3f, 2f));
            Modules.Line(s, 12f, SectionLength, 4.5f, Modules.Surface());
            s.GetComponent<TutorialController>().endPointPass.localPosition = new Vector3(SectionLength, 4.5f, 0f);
            return Pass(s, new Vector3(SectionLength - 2f, 5.5f, 0f), new Vector3(2f, 1f, 2f));
        }));
        // The platform starts past where a jump comes down to its height: only a dash, prompted in the
        // air, reaches it.
        Resources.Register(TutorialSections[4], () => Section(4, s =>
        {
            Modules.Area(s, "Action Jump", new Vector3(9.75f, 0f, 0f), new Vector3(1.5f, 0.3f, 2f));
            Modules.Area(s, "Action Dash", new Vector3(12f, 2.25f, 0f), new Vector3(3f, 1.5f, 2f));
            Modules.Line(s, 17f, SectionLength, 1.5f, Modules.Surface());
            s.GetComponent<TutorialController>().endPointPass.localPosition = new Vector3(SectionLength, 1.5f, 0f);
            return Pass(s, new Vector3(SectionLength - 2f, 3f, 0f), new Vector3(2f, 1f, 2f));
        }));
        // The ground ends at a gap. The far ground lies deeper and higher: seen straight it is above the
        // player's feet, who falls to the low ground and on to the repeat; seen from below, with the
        // phone tilted, it lines up with the feet and the player lands on it.
        Resources.Register(TutorialSections[5], () => Section(5, s =>
        {
            Modules.Area(s, "Action Perspective", new Vector3(9f, 0f, 0f), new Vector3(6f, 0.3f, 2f));
            Modules.Line(s, 14f, SectionLength, -4f, Modules.Surface());
            Transform far = Modules.Child("Far Ground", s, new Vector3(0f, 0f, 20f));
            Modules.Line(far, 6f, SectionLength, 4f, Modules.Surface());
            TutorialController section = s.GetComponent<TutorialController>();
            section.endPointRepeat.localPosition = new Vector3(SectionLength, -4f, 0f);
            section.endPointPass.localPosition = new Vector3(SectionLength, 4f, 20f);
            return Pass(s, new Vector3(SectionLength - 2f, 5f, 20f), new Vector3(2f, 1f, 2f));
        }, 14f));
    }

    private static GameObject Section(int index, System.Func<Transform, IdentifyTrigger> content, float ground = SectionLength)
    {
        TutorialController section = Add<TutorialController>(TutorialSections[index]);
        Transform t = section.transform;
        Modules.Line(t, 0f, ground, 0f, Modules.Surface());
        section.endPointRepeat = Modules.Child("End Point Repeat", t, new Vector3(SectionLength, 0f, 0f));
        section.endPointPass = Modules.Child("End Point Pass", t, new Vector3(SectionLength, 0f, 0f));
        section.thisTutorial = TutorialSections[index];
        section.nextTutorial = index + 1 < TutorialSections.Length ? TutorialSections[index + 1] : "";
        section.triggerPass = content(t);
        section.graphicControllers = new GraphicController[0];
        section.platforms = section.GetComponentsInChildren<Platform>();
        section.traps = new TrapGraphicController[0];
        return section.gameObject;
    }

    private static IdentifyTrigger Pass(Transform section, Vector3 at, Vector3 size)
    {
        GameObject pass = Modules.Area(section, "Untagged", at, size);
        pass.name = "Pass";
        return pass.AddComponent<IdentifyTrigger>();
    }

    // The scene's side: the level starts with the first section, the player's tutorial controller
    // plays the prompts, the panel shows each section's move, the hints the tutorial run shows have
    // their texts and the config panel can bring the tutorial back.
    private static void BuildTutorial()
    {
        Object.FindObjectOfType<LevelGenerator>().firstTutorial = Resources.Load<TutorialController>(TutorialSections[0]);
        RunnerTutorialUI hints = Object.FindObjectOfType<RunnerTutorialUI>();
        Transform ui = hints.transform.parent;
        TutorialDisplayer displayer = Add<TutorialDisplayer>("Tutorial Displayer", ui);
        displayer.panel = Make("Tutorial Panel", displayer.transform);
        displayer.combos = new GameObject[TutorialCombos.Length];
        for (int i = 0; i < TutorialCombos.Length; i++)
        {
            UILabel combo = Label("Tutorial Move", displayer.panel.transform, TutorialSections[i]);
            combo.text = TutorialCombos[i];
            displayer.combos[i] = combo.gameObject;
        }
        displayer.panel.SetActive(false);
        TutorialPlayerController player = Object.FindObjectOfType<TutorialPlayerController>();
        player.leftAction = new[] { Shows(Panel("Tap Left", ui, false), displayer.transform) };
        player.rightAction = new[] { Shows(Panel("Tap Right", ui, false), displayer.transform) };
        Hint(hints.energyHelp, "HintEnergy", "Energy: rolls and air moves use it; it fills again as you run");
        Hint(hints.prizeHelp, "HintCoins", "Coins buy revives and characters");
        Hint(hints.distanceHelp, "HintDistance", "The distance you run is your score");
        RunnerGeneralUIController menu = Object.FindObjectOfType<RunnerGeneralUIController>();
        Label("Reset Tutorial Label", Button("Reset Tutorial", menu.configTweener.tweenTarget.transform, menu, "ResetTutorial").transform, "ResetTutorial").text = "Play the tutorial again";
        AlertYesNo alert = Object.FindObjectOfType<AlertYesNo>();
        Label("Tutorial Alert Label", alert.alerts[(int)AlertYesNo.Alert.Tutorial].tweenTarget.transform, "TutorialAlert").text = "Play the tutorial on the next run?";
    }

    private static void Hint(UIPlayTween hint, string key, string text)
    {
        Label(hint.tweenTarget.name + " Label", hint.tweenTarget.transform, key).text = text;
    }
}
