/// <summary>
/// Tells whether an obstacle exits in or out; zero is exit_in, not notDefined.
/// </summary>
public enum obstacleExit { exit_in, exit_out, notDefined }
