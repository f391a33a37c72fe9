using UnityEngine;
using UnityEngine.UI;

// The race scene: the main scene's run with the lobby of Facebook friends and requests, the
// matchmaking and its notifications; the player comes from the network player prefab.
public static partial class Scenes
{
    // The players come from the network player prefab once in a room, and the race starts from
    // NetworkManager's Ready rather than from Play.
    public static void BuildMatch()
    {
        BuildRun();
        BuildPrize();
        Object.DestroyImmediate(Built<PlayerDot>().gameObject);
        Object.DestroyImmediate(GameObject.Find("Play"));
        BuildLoadingScreen();
        BuildSettings();
        BuildScenery();
        BuildNotifications();
        BuildNetwork();
        BuildRaceParts();
    }

    // The parts of the run that talk to the other side share views of the scene with NetworkManager;
    // the death screen goes on with Continue, the HUD shows the other's score, and the config menu
    // logs out of Facebook.
    private static void BuildRaceParts()
    {
        RunnerGeneralUIController menu = Built<RunnerGeneralUIController>();
        RunnerDeathUIController death = Built<RunnerDeathUIController>();
        SceneView(menu.gameObject, 2);
        SceneView(death.gameObject, 3);
        Button("Continue", death.multiplayerResult.transform.parent, death, "Continue");
        PlayerScore score = Built<PlayerScore>();
        score.otherPlayerScoreTexts = new[] { Label("Other Distance", score.scoreTexts[0].transform.parent) };
        NameLabel("My Name", score.scoreTexts[0].transform.parent, true);
        NameLabel("Other Name", score.scoreTexts[0].transform.parent, false);
        Button("Facebook Logout", menu.configTweener.tweenTarget.transform, menu, "FBLogOut");
    }

    // A player's name beside the scores: PlayerName fills it when the race starts, this phone's
    // Facebook name or the other player's.
    private static void NameLabel(string name, Transform parent, bool mine)
    {
        UILabel label = Label(name, parent);
        PlayerName player = label.gameObject.AddComponent<PlayerName>();
        player.label = label;
        player.isMine = mine;
        player.waitOnStartGame = false;
    }

    // A script the other builders made, active or not.
    public static T Built<T>() where T : Component
    {
        foreach (GameObject go in Engine.LiveObjects())
        {
            T c = go.GetComponent<T>();
            if (c != null)
                return c;
        }
        return null;
    }

    // A view of the scene: owner 0, so the master client's, with the same id on every client.
    private static PhotonView SceneView(GameObject go, int id)
    {
        PhotonView view = go.AddComponent<PhotonView>();
        view.viewID = id;
        return view;
    }

    public static UIButton Button(string name, Transform parent, MonoBehaviour target, string method)
    {
        UIButton button = Add<UIButton>(name, parent);
        button.onClick.Add(new EventDelegate(target, method));
        return button;
    }

    // The notification panel: one message and one action button show at a time, in the order of
    // NotificationMessage and NotificationAction.
    private static void BuildNotifications()
    {
        NotificationMenu menu = Add<NotificationMenu>("Notification Menu");
        Transform t = menu.transform;
        menu.gameObject.AddComponent<UIPlayTween>();
        FadePanel(menu.gameObject);
        menu.backgroundTweener = Add<UIPlayTween>("Notification Background", t);
        FadePanel(menu.backgroundTweener.gameObject);
        menu.rayBlocker = Make("Notification Ray Blocker", t);
        menu.waitingCustomMsg = "<color=#FFC800>";
        string[] texts = { "Connecting...", "No connection", "", "Waiting for a player...", "", "The server is full, try later", "Something went wrong" };
        menu.messages = new GameObject[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            NotificationMenu.NotificationMessage m = (NotificationMenu.NotificationMessage)i;
            menu.messages[i] = Make("Notification " + m, t);
            menu.messages[i].SetActive(false);
            if (texts[i] != "")
                Label("Notification Text " + m, menu.messages[i].transform, m.ToString()).text = texts[i];
        }
        menu.timerLabel = Label("Countdown Timer", menu.messages[(int)NotificationMenu.NotificationMessage.StartingGame].transform);
        menu.waitingCustomLabel = Add<Text>("Waiting Friend", menu.messages[(int)NotificationMenu.NotificationMessage.WaitingCustom].transform);
        string[] actions = { "OnAccept", "OnCancel", "OnRetry" };
        menu.actions = new GameObject[actions.Length];
        for (int i = 0; i < actions.Length; i++)
        {
            menu.actions[i] = Button("Notification " + (NotificationMenu.NotificationAction)i, t, menu, actions[i]).gameObject;
            menu.actions[i].SetActive(false);
        }
    }

    private static void FadePanel(GameObject go)
    {
        go.AddComponent<UITexture>().alpha = 0f;
        TweenAlpha fade = go.AddComponent<TweenAlpha>();
        fade.from = 0f;
        fade.to = 1f;
        fade.duration = 0.3f;
        fade.enabled = false;
    }

    // NetworkManager and FacebookManager share the scene's first view; the lobby lists friends and
    // requests, stacked from their start points.
    private static void BuildNetwork()
    {
        GameObject go = Make("Network Manager");
        SceneView(go, 1);
        NetworkManager network = go.AddComponent<NetworkManager>();
        network.startPos = PlayerStart;
        FacebookManager facebook = go.AddComponent<FacebookManager>();
        facebook.connectOnStart = true;
        network.countdown = go.AddComponent<AudioSource>();
        network.countdown.playOnAwake = false;
        network.countdown.clip = Prefabs.Clip("Countdown", 4f);

        Transform lobby = Make("Lobby").transform;
        network.lobby = lobby.gameObject;
        Button("Quick Match", lobby, network, "QuickMatch");
        Button("Facebook Connect", lobby, facebook, "Connect");
        Button("Share", lobby, facebook, "ShareButton");
        Button("Back To Menu", lobby, network, "ExitMultiplayer");
        network.containerRequests = Add<UIWidget>("Requests", lobby);
        network.requestsParent = Make("Request Buttons", network.containerRequests.transform).transform;
        network.startPosRequests = Make("Requests Start", network.requestsParent).transform;
        network.containerFriends = Add<UIWidget>("Friends", lobby);
        network.friendsParent = Make("Friend Buttons", network.containerFriends.transform).transform;
        network.startPosFriends = Make("Friends Start", network.friendsParent).transform;
    }
}
