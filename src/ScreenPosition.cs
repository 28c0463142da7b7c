/*
 * Lists nine positions of a three-by-three grid, ordered row by row from the top.
 */
using UnityEngine;

public enum ScreenPosition {

	UpperLeft,
	UpperMiddle,
	UpperRight,

	Left,
	Middle,
	Right,
										
	LowerLeft,
	LowerMiddle,
	LowerRight

}
