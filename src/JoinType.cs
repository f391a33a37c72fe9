/// <summary>
/// Internal room join kinds: create, join, random, or join-or-create.
/// </summary>
internal enum JoinType
{
	CreateRoom,
	JoinRoom,
	JoinRandomRoom,
	JoinOrCreateRoom
}
