/// <summary>
/// Byte lobby kinds, where SqlLobby is 2 and AsyncRandomLobby 3.
/// </summary>
public enum LobbyType : byte
{
	Default,
	SqlLobby = 2,
	AsyncRandomLobby
}
