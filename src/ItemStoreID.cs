/*
 * Gives store ids in which each value is its same-named heroType value plus one; for example,
 * kanabalt is 28 in heroType and 29 here.
 */
using UnityEngine;

public enum ItemStoreID
{
	kanabalt = 29,
	bananaKong = 42,
	orange = 43,
	redBall = 44,
	slayn = 45,
	ventureKid = 46,
	byteMaster = 49,
	sibon = 51
}
