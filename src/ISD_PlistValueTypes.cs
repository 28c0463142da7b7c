/// <summary>
/// Lists value kinds for plist entries, with String as zero and the default.
/// </summary>
public enum ISD_PlistValueTypes
{
    String = 0,
    Integer = 1,
    Float = 2,
    Boolean = 3,
    Array = 4,
    Dictionary = 5
}
