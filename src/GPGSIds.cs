/*
 * Holds the Google Play Games leaderboard and achievement IDs as named constants, so other code
 * refers to them by name instead of repeating the strings.
 */
using UnityEngine;

public static class GPGSIds {
	public const string leaderboard_score = "LEADERBOARD_SCORE_ID";
	public const string achievement_4th_achievement = "ACHIEVEMENT_4TH_ID";
	public const string achievement_5th_achievement = "ACHIEVEMENT_5TH_ID";
	public const string achievement_3rd_achievement = "ACHIEVEMENT_3RD_ID";
	public const string achievement_2nd_achievement = "ACHIEVEMENT_2ND_ID";
	public const string achievement_welcome = "ACHIEVEMENT_WELCOME_ID";
}
