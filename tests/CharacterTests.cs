/*
 * Each test loads the main scene through RunTest's helpers, sometimes passing an action that sets
 * saved values such as coins, unlocks or the prize timer. It then drives the scene with Commands
 * clicks, key presses, touches and frame steps, and checks the saved CloudVariables, the carousel
 * and prize screen controllers and the labels on screen. The constructor points Console output at
 * a StringWriter so tests can look for what the billing, ads and notification code writes there.
 * Dispose puts the console back before RunTest's own clean-up runs.
 */
using System;
using System.IO;
using System.Linq;
using Trollpants.CloudOnce;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The characters in the main scene as the host builds it: the carousel, the store, the prize screen's
// free prize, ad prize, store-link bonus and machine, and the inspection of the machine's prize.
public class CharacterTests : RunTest, IDisposable
{
    /// <summary>
    /// The console writer in place before the constructor redirects output, kept so Dispose can put
    /// it back.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    /// <summary>
    /// Collects all console output of one test; xUnit builds a new instance for each test, so each
    /// test's log starts empty.
    /// </summary>
    private readonly StringWriter log = new StringWriter();

    public CharacterTests()
    {
        Console.SetOut(log);
    }

    /// <summary>
    /// The unqualified Dispose() call cannot reach this explicit implementation, so it runs the
    /// Dispose inherited from RunTest, after the console is restored.
    /// </summary>
    void IDisposable.Dispose()
    {
        Console.SetOut(console);
        Dispose();
    }

    /// <summary>
    /// Looked up on every use rather than cached, so it follows whatever scene the latest LoadMain
    /// built.
    /// </summary>
    private static RunnerModelSelectionUIController Carousel
    {
        get { return Scenes.Built<RunnerModelSelectionUIController>(); }
    }

    private static RunnerPrizeUIController Prize
    {
        get { return Scenes.Built<RunnerPrizeUIController>(); }
    }

    /// <summary>
    /// Indexes the carousel's models by the enum's number, so that list has to be in CharacterModel
    /// order.
    /// </summary>
    private static RunnerModelUnlocker Unlocker(ModelSelectorSystem.CharacterModel model)
    {
        return Carousel.models[(int)model].GetComponent<RunnerModelUnlocker>();
    }

    /// <summary>
    /// Reads the first active object of that name; a missing object or one without a UILabel
    /// throws.
    /// </summary>
    private static string Text(string label)
    {
        return GameObject.Find(label).GetComponent<UILabel>().text;
    }

    // The Characters button opens the carousel; a tap on a character centres it under the trigger.
    private static void Browse(ModelSelectorSystem.CharacterModel model)
    {
        Assert.True(Commands.Click("Characters"));
        Frames(10);
        Assert.True(Commands.Click("Character " + model));
        Frames(2);
    }

    // A run starts and ends: the death screen hands on to the prize screen.
    private static void StopRun()
    {
        GameState.StartGame();
        // One frame so the run is under way before StopGame ends it; the thirty after let the
        // prize screen come up.
        Frames(1);
        Scenes.Built<RunnerGeneralUIController>().StopGame();
        Frames(30);
    }

    // An offer shows on some of the stops: the run ends until it does.
    private static void Offered(GameObject offer)
    {
        // Each OnGameStop may or may not show the offer; one that is still hidden after 50 stops
        // fails the assertion.
        for (int i = 0; i < 50 && !offer.activeSelf; i++)
            Prize.OnGameStop();
        Assert.True(offer.activeSelf);
    }

    private static int UnlockedCount()
    {
        // Counts which of indexes 0 to 14 GetUnlocked reports; a fresh save gives 1, the default
        // character.
        return Enumerable.Range(0, 15).Count(RunnerModelUnlocker.GetUnlocked);
    }

    [Fact]
    public void ASelectedCharacterIsSavedReloadedAndSetsTheNextRunsTheme()
    {
        // With CelticDruid set, Celtic2 is unlocked from the start, so browsing it shows Select
        // rather than Unlock.
        LoadMain(() => CloudVariables.CelticDruid = true);
        Browse(ModelSelectorSystem.CharacterModel.Celtic2);
        Assert.Equal("Druid", Text("Character Name"));
        Assert.True(Scenes.Built<RunnerUISound>().source.isPlaying);
        Assert.True(Carousel.selectButton.activeSelf);
        Assert.False(Carousel.unlockButton.activeSelf);
        Assert.True(Commands.Click("Select"));
        Frames(3);
        // The selection is saved as a number, 6 for Celtic2, and the model name and background
        // music follow it.
        Assert.Equal(6, GlobalConfig.SelectedModel());
        Assert.Equal("Celtic2", ModelSelectorSystem.GetModelName());
        Assert.Equal("Celtic Background", Scenes.Built<BackgroundSoundController>().GetComponent<AudioSource>().clip.name);
        // The carousel closes by itself after Select; Play is clicked only once it is gone.
        Assert.True(Until(() => GameObject.Find("Carousel") == null, 120));
        Assert.True(Commands.Click("Play"));
        Assert.True(Until(() => !GameState.isStopped, 120));
        Assert.Equal(1, LevelGenerator.theme);
    }

    // A locked character only browsed is not saved when the prize screen goes back to the main menu.
    [Fact]
    public void BackToMainKeepsTheSelectedCharacterWhenALockedOneWasBrowsed()
    {
        LoadMain();
        Browse(ModelSelectorSystem.CharacterModel.Celtic2);
        Assert.True(Commands.Click("Characters Back"));
        Frames(60);
        StopRun();
        Assert.True(Commands.Click("Back To Main"));
        Frames(60);
        // 0 and Mayan1 are the selection from before the browse, so looking at Celtic2 changed
        // neither.
        Assert.Equal(0, GlobalConfig.SelectedModel());
        Assert.Equal("Mayan1", ModelSelectorSystem.GetModelName());
    }

    [Fact]
    public void APurchaseNotPaidLeavesTheCharacterLocked()
    {
        LoadMain();
        Browse(ModelSelectorSystem.CharacterModel.China2);
        Assert.Equal("Samurai", Text("Character Name"));
        Assert.True(Commands.Click("Unlock"));
        Frames(1);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'com.beltavik.kidutrials.chinesesamurai'", log.ToString());
        Assert.False(Unlocker(ModelSelectorSystem.CharacterModel.China2).Unlocked);
        Assert.False(RunnerModelUnlocker.GetUnlocked(ModelSelectorSystem.CharacterModel.China2));
        Assert.True(Carousel.unlockButton.activeSelf);
        Assert.False(Carousel.selectButton.activeSelf);
    }

    // Only here does the billing stand-in answer paid, at the test's own call; the unlock outlasts a
    // new start of the program.
    [Fact]
    public void APaidPurchaseUnlocksTheCharacterAcrossANewStart()
    {
        LoadMain();
        // Set after LoadMain and before the Unlock click, so only this purchase is answered as
        // paid.
        UnityPurchasing.answersPaid = true;
        Browse(ModelSelectorSystem.CharacterModel.China2);
        Assert.True(Commands.Click("Unlock"));
        Frames(1);
        Assert.True(Unlocker(ModelSelectorSystem.CharacterModel.China2).Unlocked);
        Assert.True(Carousel.selectButton.activeSelf);
        // One new character of the five the achievement needs gives 20.
        Assert.Equal(20d, Achievements.Unlock5Characters.Progress);
        // Restart then LoadMain stands for a new start: answersPaid is back to false, yet China2
        // stays unlocked from the save while China1 stays locked.
        Restart();
        LoadMain();
        Assert.False(UnityPurchasing.answersPaid);
        Assert.True(RunnerModelUnlocker.GetUnlocked(ModelSelectorSystem.CharacterModel.China2));
        Assert.True(Unlocker(ModelSelectorSystem.CharacterModel.China2).Unlocked);
        Assert.False(Unlocker(ModelSelectorSystem.CharacterModel.China1).Unlocked);
    }

    [Fact]
    public void RestoringPurchasesAsksFirstAndRestoresNothing()
    {
        LoadMain();
        Browse(ModelSelectorSystem.CharacterModel.China2);
        // Restore first opens an alert; only Yes starts it, the platform refuses, and the count
        // stays at the one default character.
        Assert.True(Commands.Click("Restore Purchases"));
        Frames(30);
        Assert.NotNull(GameObject.Find("RestorePurchase Alert"));
        Assert.True(Commands.Click("Yes"));
        Frames(30);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform.", log.ToString());
        Assert.Equal(1, UnlockedCount());
        Assert.True(Carousel.unlockButton.activeSelf);
    }

    // Before its time the free prize shows the time left and cannot be spun; once the time has passed
    // the wheel pays coins, sets the next time and schedules the notification.
    [Fact]
    public void TheFreePrizeWaitsForItsTimeThenTheWheelPays()
    {
        LoadMain(() =>
        {
            CloudVariables.FreePrize = false;
            // One hour ahead, in the seconds of Utiles.GetSystemTime.
            CloudVariables.NextPrize = Utiles.GetSystemTime() + 3600;
        });
        StopRun();
        Offered(Prize.containerPrizeButton);
        // Either value is accepted, as a second may pass between setting the time and drawing the
        // label.
        Assert.Contains(Text("Free Prize Label"), new[] { "Next prize in 01:00:00", "Next prize in 00:59:59" });
        Assert.True(Commands.Click("Spin"));
        Frames(60);
        // A spin before the time pays nothing.
        Assert.Equal(0, CloudVariables.Coins);

        // One second in the past makes the prize due at the next stop.
        CloudVariables.NextPrize = Utiles.GetSystemTime() - 1;
        StopRun();
        Assert.Equal("Free prize", Text("Free Prize Label"));
        Assert.True(Commands.Click("Spin"));
        Frames(60);
        Commands.Key("E", true);
        Commands.Key("E", false);
        Assert.True(Until(() => CloudVariables.Coins > 0, 600));
        // InRange includes both bounds, so maxCoinsPrize - 1 checks that the prize stays below
        // maxCoinsPrize.
        Assert.InRange(CloudVariables.Coins, Prize.minCoinsPrize, Prize.maxCoinsPrize - 1);
        Assert.Equal(1, CloudVariables.PrizeTimer);
        // After one paid spin the next prize is about 300 seconds away; 290 allows for the frames
        // since.
        Assert.InRange(CloudVariables.NextPrize - Utiles.GetSystemTime(), 290, 300);
        Assert.StartsWith("Next prize in 00:0", Text("Free Prize Label"));
        Assert.Contains("Notifier.sendNotification(Kidu Trials, Kidu Trials, Your free prize is ready!, 30", log.ToString());
    }

    // The ad prize is offered on some stops while the free prize waits; a finished ad pays at once.
    [Fact]
    public void AWatchedAdPaysCoins()
    {
        LoadMain(() =>
        {
            CloudVariables.FreePrize = false;
            CloudVariables.NextPrize = Utiles.GetSystemTime() + 3600;
        });
        StopRun();
        Offered(Prize.containerAdsButton);
        Assert.True(Commands.Click("Watch Ad"));
        Frames(1);
        Assert.Contains("Advertisement: showing rewardedVideo", log.ToString());
        Assert.InRange(CloudVariables.Coins, Prize.minCoinsPrize, Prize.maxCoinsPrize - 1);
        // The prize label shows the coins won with a plus sign, e.g. "+42" for 42.
        Assert.Equal("+" + CloudVariables.Coins, Prize.prizeLabel.text);
        Assert.False(Prize.containerAdsButton.activeSelf);
    }

    // The store-link bonus shows on some stops until it has been paid once.
    [Fact]
    public void TheStoreLinkBonusPaysOnce()
    {
        LoadMain(() => CloudVariables.FreePrize = false);
        StopRun();
        Offered(Prize.containerLikeButton);
        Assert.True(Commands.Click("Rate Us"));
        Assert.Equal(Prize.coinsForClicking, CloudVariables.Coins);
        // LikePrize is cleared by the payment, so none of the twenty further stops shows the
        // button again.
        Assert.False(CloudVariables.LikePrize);
        for (int i = 0; i < 20; i++)
        {
            Prize.OnGameStop();
            Assert.False(Prize.containerLikeButton.activeSelf);
        }
    }

    // The machine takes 100 coins for a random locked character, which it unlocks and selects, with its
    // light changing colours; the character can then be inspected, turned and put back.
    [Fact]
    public void TheMachineUnlocksARandomCharacterForCoinsAndItCanBeInspected()
    {
        // 150 coins pay the machine's 100 and leave 50, checked below.
        LoadMain(() => CloudVariables.Coins = 150);
        StopRun();
        // Reading material gives this renderer's own copy, the same one each later read returns,
        // so its colour can be watched.
        Material light = Prize.colorChanger.GetComponent<Renderer>().material;
        Color start = light.color;
        Assert.True(Commands.Click("Machine"));
        Frames(30);
        Assert.NotEqual(start, light.color);
        // Two unlocked: the default character and the one won.
        Assert.True(Until(() => UnlockedCount() == 2, 150));
        GameObject won = Prize.modelHolder.GetComponentInChildren<LookTransform>().gameObject;
        ModelSelectorSystem.CharacterModel model = won.GetComponent<LookTransform>().model;
        Assert.True(RunnerModelUnlocker.GetUnlocked(model));
        Assert.True(Unlocker(model).Unlocked);
        Assert.Equal(20d, Achievements.Unlock5Characters.Progress);
        // Until gives the coin count up to 150 frames to reach 150 minus 100.
        Assert.True(Until(() => CloudVariables.Coins == 50, 150));

        Transform holder = Prize.modelHolder;
        Assert.True(Commands.Click("Model Holder"));
        Frames(40);
        PrizeRotationController inspector = Scenes.Built<PrizeRotationController>();
        // Inspecting moves the holder under the inspector, onto its prize position, and changes
        // the won model's layer.
        Assert.Same(inspector.transform, holder.parent);
        Assert.True((holder.position - inspector.prizePosition.position).magnitude < 1e-3f);
        Assert.Equal(5, won.layer);
        Assert.NotNull(GameObject.Find("Blur Overlay"));
        Assert.NotNull(GameObject.Find("Overlay Camera(Clone)"));
        Quaternion before = holder.rotation;
        Commands.Touch(true, true);
        // A touch, a drag of 100 along x and a release must turn the holder.
        Commands.Drag(true, 100f, 0f);
        Commands.Touch(true, false);
        Assert.NotEqual(before, holder.rotation);
        // A click on the overlay puts the holder back under the close-up animation at zero offset
        // and restores layer 0.
        Assert.True(Commands.Click("Blur Overlay"));
        Frames(30);
        Assert.Same(Prize.closeUpAnim.transform, holder.parent);
        Assert.Equal(Vector3.zero, holder.localPosition);
        Assert.Equal(0, won.layer);
        Assert.Null(GameObject.Find("Blur Overlay"));

        Frames(120);
        Assert.True(Commands.Click("Prize Characters"));
        Assert.True(Until(() => GameObject.Find("Select") != null, 300));
        Frames(10);
        // The carousel opens on the won character, whose name label shows the localised model
        // name.
        Assert.Equal(Localization.Get(model.ToString()), Text("Character Name"));
    }

    // The frozen scene behind an inspected prize is the main camera's picture, blurred at half its size.
    [Fact]
    public void TheBlurOverlayShowsTheCamerasBlurredPicture()
    {
        LoadMain();
        FreezeBlur blur = Scenes.Built<PrizeRotationController>().blur;
        blur.OnActivatorEnter();
        Frames(2);
        // The shift halves the width once per step of downsample: 1024 wide with downsample 1
        // gives 512.
        Assert.Equal(Screen.width >> blur.downsample, blur.uiTexture.mainTexture.width);
    }

    // A child listed beside its parent is drawn sharp, then gets its own layer back.
    [Fact]
    public void AnObjectListedTwiceGetsItsLayerBackAfterTheBlur()
    {
        LoadMain();
        FreezeBlur blur = Scenes.Built<PrizeRotationController>().blur;
        GameObject parent = new GameObject("Sharp");
        GameObject child = new GameObject("Sharp Child");
        child.transform.parent = parent.transform;
        child.layer = 8;
        // The child is reached twice, once as itself and once through its parent, yet its layer 8
        // must still come back.
        blur.dontBlur = new[] { parent, child };
        blur.OnActivatorEnter();
        Frames(2);
        Assert.Equal(blur.layer, child.layer);
        // A second OnActivatorEnter undoes the first, restoring 8 to the child and 0 to the
        // parent.
        blur.OnActivatorEnter();
        Frames(2);
        Assert.Equal(8, child.layer);
        Assert.Equal(0, parent.layer);
    }

    [Fact]
    public void TheMachineRefusesWithoutCoins()
    {
        LoadMain(() => CloudVariables.Coins = 99);
        StopRun();
        // 99 coins are one short of the price, so the exchange button is disabled; the click and a
        // direct EnterMachine still change nothing in 300 frames.
        Assert.False(Prize.buttonPrizeExchange.isEnabled);
        Assert.True(Commands.Click("Machine"));
        Prize.EnterMachine();
        Frames(300);
        Assert.Equal(99, CloudVariables.Coins);
        Assert.Equal(1, UnlockedCount());
        Assert.True(Commands.Click("Not Enough Coins"));
        Frames(30);
        Assert.NotNull(GameObject.Find("Not Enough Coins Message"));
    }

    [Fact]
    public void WithEveryCharacterUnlockedTheMachineIsGone()
    {
        LoadMain(() =>
        {
            CloudVariables.Coins = 500;
            // Every CharacterModel is saved unlocked, with 500 coins so that a lack of coins is
            // not what hides the machine.
            foreach (ModelSelectorSystem.CharacterModel model in Enum.GetValues(typeof(ModelSelectorSystem.CharacterModel)))
                RunnerModelUnlocker.SetUnlocked(model);
        });
        StopRun();
        Assert.True(ModelSelectorSystem.AllModelsUnlocked());
        // GameObject.Find only sees active objects, so null means the machine and its price are
        // removed or hidden.
        Assert.Null(GameObject.Find("Machine"));
        Assert.Null(GameObject.Find("Machine Price"));
    }
}
