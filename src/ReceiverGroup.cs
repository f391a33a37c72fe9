/// <summary>
/// Byte receiver groups: others, all, or only the master client.
/// </summary>
public enum ReceiverGroup : byte
{
	Others,
	All,
	MasterClient
}
