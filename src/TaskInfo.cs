using System;

/// <summary>
/// One mission: obstacles of its type counted in currentValue toward totalValue, paying reward coins.
/// name is the localization term of its text.
/// </summary>
[Serializable]
public class TaskInfo
{
    public taskType type;
    public string name;
    public int totalValue;
    public int reward;
    public int currentValue;
}
