/// <summary>
/// Achievement visibility states, with unlocked as the zero value.
/// </summary>
public enum GPAchievementState
{
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2
}
