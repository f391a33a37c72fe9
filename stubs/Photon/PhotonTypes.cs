// Stand-in for PUN's PunRPC attribute and its PhotonTargets and DisconnectCause enums (Photon is absent).
using System;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllViaServer,
	AllBufferedViaServer
}

public enum DisconnectCause
{
	ExceptionOnConnect,
	DisconnectByServerTimeout,
	DisconnectByClientTimeout,
	MaxCcuReached
}
