/// <summary>
/// Lists game phases numbered by declaration order, so endingGame is zero and the default.
/// </summary>
public enum gameState { endingGame, endGame, showingTutorial, startingGame, gameStarted, prestartGame }
