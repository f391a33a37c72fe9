using AnimationOrTween;
using UnityEngine;
using UnityEngine.UI;

// The prize screen the run's end opens: the free prize's spin wheel (or the ad prize in its place), the
// store-link bonus, the prize machine that turns coins into a character, with its lights, animations
// and close-up, and the ways back to the menu or on to the characters.
public static partial class Scenes
{
    private static void BuildPrize()
    {
        RunnerGeneralUIController menu = Built<RunnerGeneralUIController>();
        GameObject screen = menu.prizeShowGroup.GetComponentInChildren<UIPlayTween>().tweenTarget;
        Transform s = screen.transform;
        RunnerPrizeUIController prize = Add<RunnerPrizeUIController>("Prize UI", screen.transform.parent);
        Transform t = prize.transform;
        prize.general = menu;
        prize.cameraRotation = Built<CameraRotateAround>();
        prize.modelSelection = Built<RunnerModelSelectionUIController>();
        prize.androidStoreLink = "market://details?id=runner";

        prize.containerPrizeButton = Make("Free Prize", s);
        prize.buttonFreePrize = Button("Spin", prize.containerPrizeButton.transform, prize, "PlaySpinWheel");
        prize.freePrizeLabel = Label("Free Prize Label", prize.containerPrizeButton.transform);
        prize.containerAdsButton = Make("Ad Prize", s);
        prize.buttonAd = Button("Watch Ad", prize.containerAdsButton.transform, prize, "PrizeAds");
        prize.containerLikeButton = Make("Store Bonus", s);
        Transform rate = Button("Rate Us", prize.containerLikeButton.transform, prize, "OpenStoreLink").transform;
        Label("Store Bonus Label", rate, "RateUs").text = "Rate us";
        Label("Store Bonus Coins", rate).text = "+" + prize.coinsForClicking;
        prize.prizeLabel = Label("Prize Won", s);
        prize.prizeLabel.gameObject.SetActive(false);
        prize.spinWheel = Add<Animator>("Spin Wheel", s);
        prize.spinWheel.runtimeAnimatorController = PlayerAnimator.Plain("Spin Wheel", "Idle");
        prize.speenWheelText = Add<Text>("Spin Wheel Text", prize.spinWheel.transform);
        prize.rayBlocker = Make("Prize Ray Blocker", s);
        prize.rayBlocker.SetActive(false);

        // The machine: its button fades in when there are coins enough; the vials on it fill with them.
        prize.buttonPrizeExchange = Button("Machine", s, prize, "EnterMachine");
        FadePanel(prize.buttonPrizeExchange.gameObject);
        prize.tweenerPrizeExchange = prize.buttonPrizeExchange.GetComponent<TweenAlpha>();
        prize.labelsForExchange = Label("Machine Price", s).gameObject;
        prize.labelsForExchange.GetComponent<UILabel>().text = prize.prizeCoins.ToString();
        Label("Machine Offer", prize.labelsForExchange.transform, "MachineOffer").text = "coins: a new character";
        prize.insufficientDNAButton = Button("Not Enough Coins", s, prize, "MachineNotAvailable");
        prize.insufficientDNATweener = Shows(Panel("Not Enough Coins Message", s, false), t, Direction.Toggle);
        Label("Not Enough Coins Text", prize.insufficientDNATweener.tweenTarget.transform, "NotEnoughCoins").text = "Not enough coins";
        // The machine stands in the world by the spawn, where the camera turns to at the run's end.
        Transform machine = Make("Prize Machine").transform;
        machine.position = PlayerStart + new Vector3(0f, 0f, 8f);
        GameObject lights = Panel("Machine Lights", s, false);
        prize.machineEnter = Group("Machine Enter Group", t, lights, null);
        prize.machineEndAnim = Group("Machine End Group", t, null, lights);
        prize.machineExit = Group("Machine Exit Group", t, null, lights);
        prize.machineAnims = new[] { MachinePart("Machine Arm", machine), MachinePart("Machine Tube", machine) };
        prize.closeUpAnim = Add<Animator>("Close Up", machine);
        prize.closeUpAnim.runtimeAnimatorController = PlayerAnimator.Plain("Close Up", "Idle", "Start", "End");
        prize.modelHolder = Make("Model Holder", prize.closeUpAnim.transform).transform;
        Inspectable(prize.modelHolder.gameObject);
        prize.colorChanger = Add<ColorChanger>("Machine Light", machine);
        prize.colorChanger.gameObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { name = "Machine Light" };
        prize.colorChanger.colors = new[] { Color.red, Color.yellow, Color.green, Color.cyan, Color.white };

        Button("Back To Main", s, prize, "EnterMain");
        Button("Prize Characters", s, prize, "EnterModelSelection");

        // Every coin label: the prize screen's and the machine's show the coins too, and the vials.
        PlayerScore score = Built<PlayerScore>();
        score.prizeTexts = new[] { score.prizeTexts[0], Label("Prize Coins", s) };
        score.prizePercentageText = Label("Machine Coins", machine);
        score.prizeADN = new GameObject[10];
        for (int i = 0; i < score.prizeADN.Length; i++)
            score.prizeADN[i] = Make("Vial " + i, machine);

        // Back at the menu, or on to the characters, the death screen the run ended on goes too.
        RunnerDeathUIController death = Built<RunnerDeathUIController>();
        Shows(death.deathShow.GetComponentInChildren<UIPlayTween>().tweenTarget, menu.prizeHideGroup.transform, Direction.Reverse);
        Shows(death.deathShow.GetComponentInChildren<UIPlayTween>().tweenTarget, menu.modelsShowGroup.transform, Direction.Reverse);
        Shows(screen, menu.modelsShowGroup.transform, Direction.Reverse);
    }

    private static Animator MachinePart(string name, Transform machine)
    {
        Animator part = Add<Animator>(name, machine);
        part.runtimeAnimatorController = PlayerAnimator.Plain(name, "Idle", "Play");
        return part;
    }
}
