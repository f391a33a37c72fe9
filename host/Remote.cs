using System;
using System.Collections.Generic;
using System.Globalization;
using Facebook.Unity;
using UnityEngine;

// The other side of a race, typed as `friend ...`: a Facebook friend of the player's account, and the
// second player of the room, played through the Photon stand-in.
public static class Remote
{
    public static void Run(string[] w)
    {
        switch (w[1])
        {
            case "account":
                FB.AddFriend(w[2], string.Join(" ", w, 3, w.Length - 3));
                break;
            case "invite":
                Invite(w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : null);
                break;
            case "join":
                Join(w.Length > 2 ? int.Parse(w[2]) : 0);
                break;
            case "ready":
                Rpc(Scenes.Built<NetworkManager>(), "Ready", w.Length > 2 ? int.Parse(w[2]) : UnityEngine.Random.Range(int.MinValue, int.MaxValue));
                break;
            case "stream":
                Stream(new Vector3(Float(w[2]), Float(w[3]), Float(w[4])), Float(w[5]));
                break;
            case "die":
                Die();
                break;
            case "cancel":
                Rpc(Scenes.Built<NetworkManager>(), "RoomInactive");
                break;
            case "leave":
                PhotonRemote.Leave();
                break;
            case "drop":
                PhotonRemote.LoseConnection(DisconnectCause.DisconnectByClientTimeout);
                break;
            default:
                Console.WriteLine("Unknown friend command: " + w[1]);
                break;
        }
    }

    private static float Float(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // The friend opens a hidden room of two and sends the player an app request carrying its name.
    public static string Invite(string id, string name)
    {
        if (name == null && !FB.friends.TryGetValue(id, out name))
        {
            Console.WriteLine("No friend with id " + id);
            return null;
        }
        string room = id + "_" + Utiles.GetSystemTime();
        if (PhotonRemote.Host(name, room, false) == null)
            return null;
        FB.AddRequest(id, name, room);
        Console.WriteLine(name + " invites you to room " + room);
        return room;
    }

    // The second player joins this client's room, unless it is there already, and its character
    // appears where NetworkManager puts players, with the model it chose.
    public static GameObject Join(int model)
    {
        Room room = PhotonNetwork.room;
        if (room == null || !room.players.Contains(PhotonRemote.player))
            if (PhotonRemote.Join("Player 2") == null)
                return null;
        NetworkManager network = Scenes.Built<NetworkManager>();
        GameObject player = PhotonRemote.Instantiate(network.playerResource, network.startPos, Quaternion.Euler(network.startRot));
        if (player != null)
            Rpc(player.GetComponent<PhotonView>(), "LoadModelMultiplayer", model);
        return player;
    }

    // The second player's character on this client.
    public static GameObject Player()
    {
        foreach (KeyValuePair<PhotonPlayer, GameObject> pair in PhotonNetwork.instantiated)
            if (pair.Key == PhotonRemote.player && pair.Value != null)
                return pair.Value;
        return null;
    }

    public static void Stream(Vector3 position, float score)
    {
        GameObject player = Player();
        if (player == null)
            Console.WriteLine("The second player has no character here");
        else
            PhotonRemote.Stream(player.GetComponent<PhotonView>().viewID, position, Vector3.zero, Quaternion.Euler(0, 90, 0), score);
    }

    // Its death UI tells this client, then its character's death shows.
    public static void Die()
    {
        Rpc(Scenes.Built<RunnerDeathUIController>(), "OtherPlayerDied");
        GameObject player = Player();
        if (player != null)
            Rpc(player.GetComponent<PhotonView>(), "SpawnDeathPrefab", player.transform.position + Vector3.up);
    }

    private static void Rpc(Component target, string method, params object[] args)
    {
        PhotonView view = target == null ? null : target.GetComponent<PhotonView>();
        if (view == null)
            Console.WriteLine("Nothing here receives " + method);
        else
            PhotonRemote.Rpc(view.viewID, method, args);
    }
}
