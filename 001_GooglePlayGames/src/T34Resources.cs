/*
 * Holds achievement ID strings as named constants so that other code refers to achievements by
 * name.
 */
using UnityEngine;

/// <summary>
/// Because these are const, each string is copied into every place that uses it at compile time.
/// </summary>
public static class T34Resources {

	#region Achievements

	public const string achievement_you_have_some_skills = "YOUR_ACHIEVEMENT_ID_YOU_HAVE_SOME_SKILLS";
	public const string achievement_come_again = "YOUR_ACHIEVEMENT_ID_COME_AGAIN";
	public const string achievement_fire_fire_fire = "YOUR_ACHIEVEMENT_ID_FIRE_FIRE_FIRE";
	public const string achievement_7k = "YOUR_ACHIEVEMENT_ID_7K";
	public const string achievement_not_bad_at_all = "YOUR_ACHIEVEMENT_ID_NOT_BAD_AT_ALL";

	#endregion


}
