/// <summary>
/// Lists coin generation modes, with normal as zero and the default.
/// </summary>
public enum coinGenType { normal, easy, full }
