/// <summary>
/// Lists vehicle identities as 32 members numbered 0 to 31 by position, with tracksVoxel as the
/// default.
/// </summary>
public enum vehicleType { tracksVoxel, englishBuses, ships, pig, bull, dog, snail, cat, gorilla, drakon, schoolBus, train, dino, panda, gus, chickens, rabbit, baran, kaban, grampus, tank, bankTruck, shuttle, optimus, madmaxtruck, dragon_fire, rainbow, carriage, wildWestCarriage, submarine, turtles, testVehicle }
