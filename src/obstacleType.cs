/// <summary>
/// Lists obstacle categories, with Untagged as zero, so default values read as Untagged.
/// </summary>
public enum obstacleType { Untagged, leftRoadObstacle, rightRoadObstacle, middleRoadObstacle, leftRightRoadObstacle,
    headObstacle, headObstacleAction, eggsObstacle, roadDecorObstacle, coinObstacle }
