/// <summary>
/// Log levels from VERBOSE (0) up to ERROR (3).
/// </summary>
public enum GPLogLevel
{
	VERBOSE = 0,
	INFO = 1,
	WARNING = 2,
	ERROR = 3
}
