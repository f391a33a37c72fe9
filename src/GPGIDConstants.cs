/*
 * Holds string identifiers for one leaderboard and five achievements as compile-time constants, so
 * callers refer to them by name instead of repeating the strings.
 */
using UnityEngine;

public static class GPGIDConstants
{
	public const string leaderboard_score = "LEADERBOARD_SCORE_ID_PLACEHOLDER";

	public const string achievement_perform_all_actions = "ACHIEVEMENT_PERFORM_ALL_ACTIONS_ID_PLACEHOLDER";

	public const string achievement_unlock_all_difficulties = "ACHIEVEMENT_UNLOCK_ALL_DIFFICULTIES_ID_PLACEHOLDER";

	public const string achievement_resurrect_100_times = "ACHIEVEMENT_RESURRECT_100_TIMES_ID_PLACEHOLDER";

	public const string achievement_pick_1000_treasures = "ACHIEVEMENT_PICK_1000_TREASURES_ID_PLACEHOLDER";

	public const string achievement_unlock_5_characters = "ACHIEVEMENT_UNLOCK_5_CHARACTERS_ID_PLACEHOLDER";
}
