using System;
using UnityEngine;

/// <summary>
/// One shop product (a hero or a vehicle). localIDIndex is the heroType or vehicleType value plus
/// one. enabled means owned; isUsed is false for a newly won item until it has been used.
/// </summary>
[Serializable]
public class GMProductInfo
{
	/// <summary>
	/// Price categories. The lottery only draws categories below 3 (common, rare, epic).
	/// </summary>
	public static class Category
	{
		public const int Defualt = 0;
		public const int Plus1k = 1;
		public const int Plus5k = 2;
		public const int Plus10k = 10;
	}

	public string name;
	public string serverProductID;
	public float price;
	public int category;

	public bool enabled;
	public bool locked;
	public bool isUsed;

	public int localIDIndex;
	public int slotNumber;
	/// <summary>
	/// 0 for a hero, 1 for a vehicle; set by the lottery.
	/// </summary>
	public int userData;

	public GMProductInfo unlockPInfo;
	public GameObject controlGameObject;
}
