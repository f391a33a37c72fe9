// Stand-in for PUN's RoomInfo, Room, RoomOptions and TypedLobby: a room kept in the in-process server's list (Photon is absent).
using System.Collections.Generic;

public class RoomInfo
{
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal PhotonPlayer master;
	internal int nextActor = 1;
	internal byte maxPlayers;
	internal bool isOpen, isVisible;

	internal RoomInfo(string roomName, RoomOptions options)
	{
		name = roomName;
		maxPlayers = options.MaxPlayers;
		isOpen = options.IsOpen;
		isVisible = options.IsVisible;
	}

	public string name { get; private set; }

	// MaxPlayers 0 means no limit.
	internal bool HasSpace
	{
		get { return maxPlayers == 0 || players.Count < maxPlayers; }
	}
}

public class Room : RoomInfo
{
	internal Room(string roomName, RoomOptions options) : base(roomName, options)
	{
	}

	public bool open
	{
		get { return isOpen; }
		set { isOpen = value; }
	}

	public bool visible
	{
		get { return isVisible; }
		set { isVisible = value; }
	}
}

public class RoomOptions
{
	public bool IsVisible = true;
	public bool IsOpen = true;
	public byte MaxPlayers;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}
