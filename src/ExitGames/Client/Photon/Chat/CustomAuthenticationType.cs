/*
 * Chat's byte-sized authentication kinds, 0 to 2, with None at 255.
 */
namespace ExitGames.Client.Photon.Chat
{
	public enum CustomAuthenticationType : byte
	{
		Custom,
		Steam,
		Facebook,
		None = 255
	}
}
