/// <summary>
/// Content categories: coins, hero and vehicles, numbered from zero upward.
/// </summary>
public enum DAContentType
{
	coins = 0,
	hero = 1,
	vehicles = 2
}
