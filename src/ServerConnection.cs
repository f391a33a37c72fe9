/*
 * The three server kinds: master, game and name server.
 */
using UnityEngine;

public enum ServerConnection
{
	MasterServer,
	GameServer,
	NameServer
}
