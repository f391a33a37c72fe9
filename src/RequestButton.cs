/*
 * Fills one friend row and routes its buttons to NetworkManager. As a request, a click accepts
 * into the given room and cancel removes the request; otherwise a click invites the friend and the
 * row shows wins and losses. The picture is set now if loaded, or later when OnPictureLoaded is
 * called back.
 */
using UnityEngine;

public class RequestButton : MonoBehaviour {

    public UnityEngine.UI.Text label;
    public UITexture picture;

    public UILabel wins;
    public UILabel loses;

    NetworkManager manager;
    string room;
    FacebookManager.Friend friend;

    public bool isRequest = true;
    
    /// <summary>
    /// roomName is only used for requests.
    /// </summary>
    public void SetUp(NetworkManager networkManager, FacebookManager.Friend friend, string roomName = null) {
        gameObject.SetActive(true);

        manager = networkManager;

        this.friend = friend;
        room = roomName;

        label.text = friend.name;
        if (friend.pictureLoaded) {
            picture.mainTexture = friend.picture;
        } else {
            friend.AddPictureListener(this);
        }
        if (!isRequest) {
            if (wins != null) wins.text = friend.sWins;
            if (loses != null) loses.text = friend.sLoses;
        }
    }

    public void OnClick() {
        if (isRequest) {
            manager.AcceptRequest(room, friend);
        } else {
            manager.InviteFriend(friend.id, friend);
        }
    }

    public void OnCancel() {
        if (isRequest) {
            manager.RemoveRequest(friend);
        }
    }

    public void OnPictureLoaded() {
        if (friend.pictureLoaded) {
            picture.mainTexture = friend.picture;
        }
    }
}
