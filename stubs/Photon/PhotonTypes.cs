// Stand-in for PUN's PunRPC attribute and its PhotonTargets and DisconnectCause enums (Photon is absent).
using System;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public enum PhotonTargets
{
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllBufferedViaServer
}

public enum DisconnectCause
{
	DisconnectByServerTimeout,
	DisconnectByClientTimeout,
	MaxCcuReached
}
