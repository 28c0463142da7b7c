/// <summary>
/// Gives purchase keys for vehicles. Its 32 members line up position by position with vehicleType,
/// so an integer cast pairs them; for example, 9 (vehicledragons) maps to drakon. The last member
/// is named testHero here but testVehicle there.
/// </summary>
public enum vehiclePurchaseType { tracksVoxel, vehicledoubledeckers, vehiclepiratesships, vehicleyokozunaspigs, vehiclechieftainsbulls, vehiclegangstasdogs, vehiclesnails, vehiclecats, vehiclegorillas, vehicledragons, vehicleschoolbuses, vehicletrains, vehicledinosdinosaurs, vehicleninjaspandas, vehiclelincolnsgeese, vehiclechickens, vehiclerabbits, vehiclerams, vehicleboars, vehiclekillerwhales, vehicletanks, vehiclearmoredtrucks, vehicleshuttles, vehicleoptimustruck, vehiclepostapotruck, vehicleknightsdragons, vehiclerainbow, vehiclecarriage, vehiclewildwestcarriage, vehiclesubmarine, vehicleturtles, testHero }
