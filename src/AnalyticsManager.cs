/*
 * Sends Unity Analytics custom events for a death (with a module name), a respawn (flagged by
 * whether an ad was used), a run's end (model, score and seconds) and three multiplayer steps.
 * Each static method builds a new parameter dictionary and sends the event at once, and no state
 * is kept between calls.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class AnalyticsManager {

	public static void DeathModule (string name) {
		Analytics.CustomEvent ("deathModule", new Dictionary<string, object> {
			{ "name", name }
		});
	}

	public static void OnRespawn (bool ads) {
		Analytics.CustomEvent ("respawn", new Dictionary<string, object> {
			{ "With Ad", ads }
		});
	}

	public static void OnRunEnd (string model, int score, int time) {
		Analytics.CustomEvent ("runEnd", new Dictionary<string, object> {
			{ "model", model },
			{ "score", score },
			{ "time", time }
		});
	}

	/// <summary>
	/// The three multiplayer events have one parameter, the device's unique identifier.
	/// </summary>
	public static void OnEnterMultiplayer () {
		Analytics.CustomEvent ("multiplayerEnter", new Dictionary<string, object> {
			{ "User ID", SystemInfo.deviceUniqueIdentifier },
		});
	}

	public static void OnInviteMultiplayer () {
		Analytics.CustomEvent ("multiplayerInvite", new Dictionary<string, object> {
			{ "User ID", SystemInfo.deviceUniqueIdentifier }
		});
	}

	public static void OnStartMultiplayer () {
		Analytics.CustomEvent ("multiplayerMatch", new Dictionary<string, object> {
			{ "User ID", SystemInfo.deviceUniqueIdentifier }
		});
	}
}
