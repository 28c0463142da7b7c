/// <summary>
/// Lists gender values, with Unknown as zero and the default.
/// </summary>
public enum GoogleGender
{
    Unknown = 0,
    Male = 1,
    Female = 2
}
