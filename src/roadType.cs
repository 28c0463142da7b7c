/// <summary>
/// Lists road themes, with notDefined as zero and the default.
/// </summary>
public enum roadType { notDefined, green, desert, moon, mashrooms, sakura, palms, japan }
