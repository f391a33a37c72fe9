/// <summary>
/// Log detail levels: errors only, informational, or full.
/// </summary>
public enum PhotonLogLevel
{
	ErrorsOnly,
	Informational,
	Full
}
