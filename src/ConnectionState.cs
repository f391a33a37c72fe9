/// <summary>
/// Five connection states, from disconnected through connected to initializing application.
/// </summary>
public enum ConnectionState
{
	Disconnected,
	Connecting,
	Connected,
	Disconnecting,
	InitializingApplication
}
