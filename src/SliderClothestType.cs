/*
 * Identifies the left, middle or right slot, with leftObject as the default.
 */
using UnityEngine;

public enum SliderClothestType
{
	leftObject,
	middleObject,
	rightObject
}
