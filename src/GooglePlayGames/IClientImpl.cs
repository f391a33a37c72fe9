/*
 * Platform hooks that build a configuration and a token client, and fetch player stats via a
 * callback.
 */
using System;
using UnityEngine;

namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

		TokenClient CreateTokenClient(string playerId, bool reset);

		void GetPlayerStats(IntPtr apiClientPtr, Action<BasicApi.CommonStatusCodes, BasicApi.PlayerStats> callback);
	}
}
