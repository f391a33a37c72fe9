/// <summary>
/// Byte-sized room join modes, from default through rejoin only.
/// </summary>
public enum JoinMode : byte
{
	Default,
	CreateIfNotExists,
	JoinOrRejoin,
	RejoinOnly
}
