/// <summary>
/// Byte matchmaking modes: fill room, serial or random matching.
/// </summary>
public enum MatchmakingMode : byte
{
	FillRoom,
	SerialMatching,
	RandomMatching
}
