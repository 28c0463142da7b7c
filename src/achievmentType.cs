/// <summary>
/// Lists achievement triggers with fixed values, with none as zero and the default.
/// </summary>
public enum achievmentType {
    none = 0,
    pass = 1,
    crash = 2,
    push = 3,
    worldEnter = 4,
    time = 5,
    tutorial = 6,
    rateUs = 7,
    FBPost = 8,
    TWPost = 9,
    FirstBuy = 10
}
