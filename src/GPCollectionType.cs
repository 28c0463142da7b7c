/// <summary>
/// Leaderboard collection scope, either global (0) or friends only (1).
/// </summary>
public enum GPCollectionType
{
	GLOBAL = 0,
	FRIENDS = 1
}
