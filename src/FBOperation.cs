/// <summary>
/// Facebook operation kinds, with None as the last value, 3.
/// </summary>
public enum FBOperation
{
	Init = 0,
	Connect = 1,
	Post = 2,
	None = 3
}
