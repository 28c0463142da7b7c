/// <summary>
/// A road section used instead of the current world when this hero rides this vehicle.
/// </summary>
[System.Serializable]
public class VehicleHeroRoad
{
	public heroType hero;
	public vehicleType vehicle;
	public RoadController road;
}
