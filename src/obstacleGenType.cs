/// <summary>
/// Lists obstacle generation categories, with SideRight as zero and the default.
/// </summary>
public enum obstacleGenType { SideRight, RoadLeft, RoadMiddle, RoadRight, RoadMove, RoadFly, RoadMorph, Bonus, Tutorial }
