/*
 * Two read choices: cache or network, or network only.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}
}
