/*
 * Serializable records for achievements: AchievmentInfo holds one achievement's target and current
 * counts, value list, reward and state flags, and AchievmentsPack groups several of them with a
 * shared reward and flags.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class AchievmentInfo
{

	public achievmentType type;// reguires for Switch;


	public string name;
	public string Description;

	public int count;
	public int currCount;

	public achValueType valueType;
	public int valuesCount;
	public List<int> values;

	public bool resetForNewLevel;
	public bool isPassed;
	public bool isActive;
	public int nUnlock;
	public int coinsReward;
	public bool isDiscrete;

	/// <summary>
	/// Left out of the serialized data, unlike every other field here.
	/// </summary>
	[NonSerialized]
	public bool showDetails;
}// stuct of 1 achievment
[Serializable]
public class AchievmentsPack{
	public List<AchievmentInfo> aInfos;

	public string name;

	public int coinsReward;
	public int nUnlock;

	public bool isActive;
	public bool isPassed;

}
