using System;
using System.IO;
using Facebook.Unity;
using Trollpants.CloudOnce;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The match scene as the host builds it, logged in to Facebook as Lucia with her friend Ana; the other
// side of each race is the Photon stand-in's second player, driven as the host's `friend` command does.
public class MatchTests : EngineTest, IDisposable
{
    /// <summary>
    /// The console writer as it was when the test was built, so Dispose can put it back after
    /// CaptureLog replaced it; without that, later tests would write into this test's buffer.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    private StringWriter log;

    /// <summary>
    /// Reimplementing IDisposable makes this the method the test runner calls: it restores the
    /// console first, then runs the base Dispose, which resets the engine and deletes the prefs
    /// file.
    /// </summary>
    void IDisposable.Dispose()
    {
        Console.SetOut(console);
        Dispose();
    }

    /// <summary>
    /// Everything the scene reads as it starts must be set before Game.Register and the load: the
    /// tutorial flag, the account, the friend, then whatever before adds on top, such as a stored
    /// record or a pending request. The 30 frames let the scene start and fill its friend list.
    /// </summary>
    private void Load(Action before = null)
    {
        GlobalConfig.SaveTutorial(false);
        FB.accountName = "Lucia Perez";
        FB.AddFriend("200", "Ana Maria Ruiz");
        if (before != null)
            before();
        Game.Register();
        SceneManager.LoadNow("KiduRunnerMatch");
        Frames(30);
    }

    private static NotificationMenu Notice
    {
        get { return Object.FindObjectOfType<NotificationMenu>(); }
    }

    private static RequestButton Button(bool request)
    {
        // Friend rows have isRequest false and pending requests true; Array.Find returns null when
        // no button matches, which the tests use to assert that no request is listed.
        return Array.Find(Object.FindObjectsOfType<RequestButton>(), b => b.isRequest == request);
    }

    private static string Result
    {
        get { return Scenes.Built<RunnerDeathUIController>().multiplayerResult.text; }
    }

    private string Log()
    {
        // Returns only what was written since the previous call, because the buffer is emptied
        // each time; CaptureLog must run first or log is null.
        string text = log.ToString();
        log.GetStringBuilder().Clear();
        return text;
    }

    private void CaptureLog()
    {
        log = new StringWriter();
        Console.SetOut(log);
    }

    // The second player joins with its model, and the countdown runs until the race is on.
    private static void Join(int model = 0)
    {
        // 400 frames bound the whole countdown after the join; the test fails if the game is still
        // stopped by then.
        Assert.NotNull(Remote.Join(model));
        Assert.True(Until(() => !GameState.isStopped, 400));
    }

    // Ana is invited from her button, joins, and the race runs until both have a score.
    private static void RaceAgainstAna()
    {
        Assert.True(Commands.Click("FriendButton(Clone)"));
        Frames(5);
        Join();
        Frames(600);
    }

    private static void Die()
    {
        PlayerDot.instance.respawn.PlayerKilled(true);
    }

    private static string[] Record(string id)
    {
        // The stored record is a pair of strings, wins then losses, read with "0" as default and a
        // length of 2; after one win over a new friend it reads {"1","0"}.
        return PlayerPrefsX.GetStringArray("friends_" + id, "0", 2);
    }

    [Fact]
    public void ConnectListsFriendsWithTheirRecordPollsRequestsSharesAndLogsOut()
    {
        Load(() => new FacebookManager.Friend("Ana Maria Ruiz", "200").UpdateWL(3, 1));
        CaptureLog();

        Assert.Equal("Lucia", FacebookManager.myName);
        RequestButton friend = Button(false);
        Assert.Equal("Ana Maria Ruiz", friend.label.text);
        Assert.Equal("3", friend.wins.text);
        Assert.Equal("1", friend.loses.text);
        Assert.Null(Button(true));

        // Requests are polled every requestRefreshDelay seconds.
        Remote.Invite("200", null);
        // An invite sent after the load is not listed at once: no request button after 60 frames,
        // one after 360, so the next poll falls between the two.
        Frames(60);
        Assert.Null(Button(true));
        Frames(300);
        Assert.Equal("Ana Maria Ruiz", Button(true).label.text);

        Assert.True(Commands.Click("Share"));
        Frames(2);
        // Share while logged in goes out as an app invite, seen only in the captured console
        // output.
        Assert.Contains("FB.Mobile.AppInvite", Log());

        Assert.True(Commands.Click("Config"));
        Frames(40);
        Assert.True(Commands.Click("Facebook Logout"));
        Assert.False(FB.IsLoggedIn);

        // Share after logging out connects again, and its notice goes once the requests are in.
        Assert.True(Commands.Click("Share"));
        Frames(30);
        Assert.True(FB.IsLoggedIn);
        Assert.False(Notice.showing);
    }

    [Fact]
    public void QuickMatchCreatesARoomWaitsThenRacesTheSecondPlayerAsAGhost()
    {
        Load();
        Assert.True(Commands.Click("Quick Match"));
        Frames(5);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.True(PhotonNetwork.room.visible);
        Assert.True(Notice.messages[(int)NotificationMenu.NotificationMessage.WaitingQuick].activeSelf);
        Assert.NotNull(PlayerDot.instance);

        // The master sends Ready with the seed both sides build the level from, and closes the room.
        Assert.NotNull(Remote.Join(2));
        // FindLast takes the latest Ready sent, the one that followed this join.
        PhotonRemote.Call ready = PhotonRemote.sent.FindLast(c => c.method == "Ready");
        Assert.Equal(Utiles.seed, (int)ready.args[0]);
        Assert.False(PhotonNetwork.room.open);
        // The countdown label goes 3, 2, then "Go!", and the game only stops being stopped after
        // that; each Until bounds one step.
        Assert.Equal("3", Notice.timerLabel.text);
        Assert.True(Until(() => Notice.timerLabel.text == "2", 80));
        Assert.True(Until(() => Notice.timerLabel.text == "Go!", 160));
        Assert.True(Until(() => !GameState.isStopped, 200));
        Assert.NotEmpty(Object.FindObjectsOfType<ModuleController>());

        // The ghost follows what the second player streams, with its model, its score and its name.
        GameObject ghost = Remote.Player();
        // The ghost the remote player controls is the object the game keeps as the other player's
        // dot, not a copy.
        Assert.Same(PlayerDot.other.gameObject, ghost);
        Assert.Equal("Mayan3", ghost.GetComponent<ModelSelectorSystem>().currentModel.name);
        // A second choice sent by the other player replaces its model.
        PhotonRemote.Rpc(ghost.GetComponent<PhotonView>().viewID, "LoadModelMultiplayer", 5);
        Frames(2);
        Assert.Equal("Celtic1", Assert.Single(ghost.GetComponentsInChildren<LookTransform>()).name);
        Remote.Stream(new Vector3(20f, 1f, 0f), 12f);
        Frames(120);
        Assert.True(Vector3.Distance(new Vector3(20f, 1f, 0f), ghost.transform.position) < 0.1f);
        Assert.Equal(12f, PlayerScore.OtherPlayerScore, 1);
        Assert.True(Until(() => ghost.GetComponentInChildren<PlayerName>().label.text == "Player 2", 300));
    }

    [Fact]
    public void InvitingAFriendOpensAHiddenRoomAndSendsItsNameInARequest()
    {
        Load();
        Assert.True(Commands.Click("FriendButton(Clone)"));
        Frames(5);

        Assert.False(PhotonNetwork.room.visible);
        // The request's data carries the hidden room's name, which is how the invited friend finds
        // a room that is not visible.
        Assert.True(FB.requests.Exists(r => r.toId == "200" && r.data == PhotonNetwork.room.name));
        Assert.True(Notice.messages[(int)NotificationMenu.NotificationMessage.WaitingCustom].activeSelf);
        Assert.Contains("Ana", Notice.waitingCustomLabel.text);
        Join();
        Assert.Equal("Lucia", GameObject.Find("My Name").GetComponent<UILabel>().text);
        Assert.Equal("Ana", GameObject.Find("Other Name").GetComponent<UILabel>().text);
    }

    [Fact]
    public void AcceptingARequestJoinsTheFriendsRoomAndRemovesTheRequest()
    {
        string room = null;
        Load(() => room = Remote.Invite("200", null));
        Assert.True(Commands.Click("RequestButton(Clone)"));
        Frames(5);

        Assert.Equal(room, PhotonNetwork.room.name);
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.DoesNotContain(FB.requests, r => r.data == room);
        Assert.Null(Button(true));

        // Ana is the master: her Ready brings the seed.
        Remote.Join(0);
        // The friend command makes the remote side send Ready with 1234 as seed, which this client
        // takes over.
        Remote.Run(new[] { "friend", "ready", "1234" });
        Assert.Equal(1234, Utiles.seed);
        Assert.True(Until(() => !GameState.isStopped, 400));
    }

    [Fact]
    public void OutlivingTheFriendWinsAndRecordsIt()
    {
        Load();
        RaceAgainstAna();
        // The friend ends on score 3 and dies 120 frames before this player, so this player
        // outlives her and sends OtherPlayerDied on its own death.
        Remote.Stream(new Vector3(20f, 1f, 0f), 3f);
        Frames(30);
        Remote.Die();
        Frames(120);
        Die();
        Assert.Contains(PhotonRemote.sent, c => c.method == "OtherPlayerDied");

        Frames(90);
        Assert.Equal("You win!", Result);
        Assert.True(Achievements.WinAMatch.IsUnlocked);
        int coins = Trollpants.CloudOnce.CloudVariables.Coins;
        NetworkManager before = Scenes.Built<NetworkManager>();
        Assert.True(Commands.Click("Continue"));
        // The win is written only on Continue: one win, no loss, under the friend's id.
        Assert.Equal(new[] { "1", "0" }, Record("200"));
        Assert.False(PhotonNetwork.connected);

        // The winner's short prize spin pays, then the match scene comes back.
        Frames(600);
        // The prize spin pays between 25 and 49 coins, counted as the change in the cloud coin
        // total.
        Assert.InRange(Trollpants.CloudOnce.CloudVariables.Coins - coins, 25, 49);
        // Unity's overloaded == makes a destroyed NetworkManager equal null, which Assert.Null
        // would not see, since it checks the reference.
        Assert.True(before == null);
        Assert.Equal("KiduRunnerMatch", SceneManager.GetActiveScene().name);
    }

    // The friend's character going with her leaves this player's respawn lists: its death still puts
    // the shaking camera back.
    [Fact]
    public void AfterTheFriendLeavesTheRaceThisPlayersDeathStillStopsTheShake()
    {
        Load();
        Assert.True(Commands.Click("FriendButton(Clone)"));
        Frames(5);
        Join();
        Remote.Run(new[] { "friend", "leave" });
        Frames(1);
        Transform rig = Camera.main.transform.parent;
        CameraShake.Shake(5f, 0.5f);
        Frames(2);
        Assert.NotSame(rig, Camera.main.transform.parent);
        Die();
        Assert.Same(rig, Camera.main.transform.parent);
    }

    // Dying first while ahead shows "winning"; the friend passing by then turns it into a loss, and
    // Continue brings the scene back.
    [Fact]
    public void WhoWonGoesByScoreAndTheOrderOfDeaths()
    {
        Load();
        RaceAgainstAna();
        Remote.Stream(PlayerDot.instance.transform.position, 1f);
        Frames(60);
        Die();
        Frames(30);
        // WhoWon is 1 while this player, dead first, still leads on score 1 against 1; the friend
        // streaming 100 turns it to -1 before she dies.
        Assert.Equal(1, PlayerScore.WhoWon);
        Assert.Equal("You are winning", Result);

        Remote.Stream(PlayerDot.instance.transform.position, 100f);
        Frames(60);
        Assert.Equal(-1, PlayerScore.WhoWon);
        Assert.Equal("You lose", Result);
        Remote.Die();
        Frames(90);
        Assert.Equal("You lose", Result);
        Assert.False(Achievements.WinAMatch.IsUnlocked);
        NetworkManager before = Scenes.Built<NetworkManager>();
        Assert.True(Commands.Click("Continue"));
        Assert.Equal(new[] { "0", "1" }, Record("200"));
        Frames(2);
        Assert.True(before == null);
        Assert.Equal("KiduRunnerMatch", SceneManager.GetActiveScene().name);
    }

    // Matches of 50 points and more count: the ad shows on the third, then every second, third...
    [Fact]
    public void TheMatchAdShowsEveryShowAdInterval()
    {
        Load();
        CaptureLog();
        // One flag per match, true where Continue logged the ad; the expected pattern is false,
        // false, true, false, true.
        bool[] shown = new bool[5];
        for (int i = 0; i < shown.Length; i++)
        {
            Assert.True(Commands.Click("Quick Match"));
            Frames(5);
            Join();
            // A score of 60 puts each match over the 50 points a match needs to count.
            Scenes.Built<PlayerScore>().score = 60f;
            Remote.Stream(PlayerDot.instance.transform.position, 100f);
            Die();
            Frames(60);
            // Output from the race is dropped here so the next Log holds only what Continue wrote.
            Log();
            Assert.True(Commands.Click("Continue"));
            shown[i] = Log().Contains("Advertisement: showing multiplayerVideo");
            // The next round needs the scene back with a new NetworkManager and its Quick Match
            // button, or the click at the top of the loop would find nothing.
            Assert.True(Until(() => Scenes.Built<NetworkManager>() != null && GameObject.Find("Quick Match") != null, 200));
            Frames(30);
        }
        Assert.Equal(new[] { false, false, true, false, true }, shown);
    }

    [Fact]
    public void ALostConnectionOrAFullServerShowTheirNoticeAndBackLeavesForTheMainScene()
    {
        Load();
        Assert.True(Commands.Click("Quick Match"));
        Frames(5);
        // A lost connection clears the manager's connected flag and shows the error notice;
        // accepting it hides both the notice and its ray blocker.
        PhotonRemote.LoseConnection(DisconnectCause.DisconnectByServerTimeout);
        Assert.False(NetworkManager.connected);
        Assert.True(Notice.messages[(int)NotificationMenu.NotificationMessage.Error].activeSelf);
        Assert.True(Commands.Click("Notification Accept"));
        Assert.False(Notice.showing);
        Assert.False(Notice.rayBlocker.activeSelf);

        // With refuse set, the next connect attempt fails with MaxCcuReached, which shows the
        // server-full notice instead of the error one.
        PhotonRemote.refuse = DisconnectCause.MaxCcuReached;
        Assert.True(Commands.Click("Quick Match"));
        Frames(2);
        Assert.True(Notice.messages[(int)NotificationMenu.NotificationMessage.ServerIsFull].activeSelf);

        Assert.True(Commands.Click("Back To Menu"));
        // Back To Menu loads the main scene within 10 frames.
        Assert.True(Until(() => SceneManager.GetActiveScene().name == Game.MainScene, 10));
    }

    // The connection lost during the countdown shows its notice, which the countdown's end leaves up.
    [Fact]
    public void ANoticeShownDuringTheCountdownOutlastsIt()
    {
        Load(() => Remote.Invite("200", null));
        Assert.True(Commands.Click("RequestButton(Clone)"));
        Frames(5);
        Remote.Join(0);
        Remote.Run(new[] { "friend", "ready", "1234" });
        Frames(60);
        // The connection drops 60 frames into the countdown; 300 more frames take it past its end,
        // and the error notice is still up.
        PhotonRemote.LoseConnection(DisconnectCause.DisconnectByClientTimeout);
        Frames(300);
        Assert.True(Notice.showing);
        Assert.True(Notice.messages[(int)NotificationMenu.NotificationMessage.Error].activeSelf);
    }

    [Fact]
    public void AFriendWhoDropsTheRoomEndsTheMatchBeforeItStarts()
    {
        Load(() => Remote.Invite("200", null));
        Assert.True(Commands.Click("RequestButton(Clone)"));
        Frames(5);
        // The friend leaving before the race ends the match here: the error shows, and this client
        // is disconnected with no room.
        Remote.Run(new[] { "friend", "cancel" });
        Frames(2);
        Assert.True(Notice.messages[(int)NotificationMenu.NotificationMessage.Error].activeSelf);
        Assert.False(PhotonNetwork.connected);
        Assert.Null(PhotonNetwork.room);
    }
}
