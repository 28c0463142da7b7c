/// <summary>
/// Lists kinds of achievement value: simple, obstacle or road.
/// </summary>
public enum achValueType { simple, obstacle, road }
