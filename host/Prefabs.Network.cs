using UnityEngine;
using UnityEngine.UI;

// The race's prefabs under Resources/: the buttons of the lobby's request and friend lists, and the
// player NetworkManager instantiates for each side of the race.
public static partial class Prefabs
{
    public static void RegisterNetwork()
    {
        Resources.Register("RequestButton", () => ListButton("RequestButton", true).gameObject);
        Resources.Register("FriendButton", () => ListButton("FriendButton", false).gameObject);
        Resources.Register("NetworkPlayerPrefab", NetworkPlayer);
        // The project's physics settings: players pass through each other.
        Physics.IgnoreLayerCollision(Layers.Player, Layers.Player);
    }

    // The run's player with its view, which streams NetworkCharacter, and the name tag over it. Its body
    // falls only when PlayerDot runs it, so the other side's copy stays where the stream puts it.
    private static GameObject NetworkPlayer()
    {
        GameObject go = Scenes.BuildPlayer(Modules.Surface(), null, false).gameObject;
        go.name = "NetworkPlayerPrefab";
        go.GetComponent<Rigidbody>().useGravity = false;
        PhotonView view = go.AddComponent<PhotonView>();
        view.synchronization = ViewSynchronization.UnreliableOnChange;
        view.ObservedComponents.Add(go.AddComponent<NetworkCharacter>());
        PlayerName tag = Scenes.Add<PlayerName>("Name Tag", go.transform);
        tag.transform.localPosition = new Vector3(0f, 2.5f, 0f);
        tag.nameText = Scenes.Add<Text>("Name Text", tag.transform);
        tag.indicator = Scenes.Add<Image>("Name Indicator", tag.transform);
        tag.label = Scenes.Label("Name Label", tag.transform);
        tag.mine = new Color(0.3f, 0.8f, 1f, 1f);
        tag.other = new Color(1f, 0.6f, 0.2f, 1f);
        return go;
    }

    // A friend's name and picture; a friend shows the win/loss record against them, a request has a
    // button to decline it. A tap on the button itself accepts the request or invites the friend.
    private static RequestButton ListButton(string name, bool request)
    {
        RequestButton button = Scenes.Add<RequestButton>(name);
        button.isRequest = request;
        button.label = Scenes.Add<Text>("Name", button.transform);
        button.picture = Scenes.Add<UITexture>("Picture", button.transform);
        if (request)
            Scenes.Add<UIButton>("Decline", button.transform).onClick.Add(new EventDelegate(button, "OnCancel"));
        else
        {
            button.wins = Scenes.Label("Wins", button.transform);
            button.loses = Scenes.Label("Loses", button.transform);
        }
        return button;
    }
}
