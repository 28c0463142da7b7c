/// <summary>
/// Lists screen choices, with nonDefined as zero and the default.
/// </summary>
public enum currentScreen { nonDefined, heroesScreen, vehiclesScreen, coinsScreen}
