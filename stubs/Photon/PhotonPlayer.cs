// Stand-in for PUN's PhotonPlayer: a player in a room, numbered in the order of joining (Photon is absent).
public class PhotonPlayer
{
	internal int lastViewId;

	internal PhotonPlayer(int id, string name)
	{
		ID = id;
		NickName = name;
	}

	public int ID { get; internal set; }

	public string NickName { get; private set; }
}
