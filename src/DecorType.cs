/// <summary>
/// Track side for decor, either left (0) or right (1).
/// </summary>
public enum DecorType
{
	leftTrack = 0,
	rightTrack = 1
}
