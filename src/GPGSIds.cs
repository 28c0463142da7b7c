/// <summary>
/// Holds compile-time string constants for achievement and leaderboard identifiers. Because they
/// are const, each value is copied into the calling code when it is built, so changing a value
/// means rebuilding every caller. The two leaderboard entries are listed among the achievements,
/// and only the field name prefix tells the two kinds apart.
/// </summary>
public static class GPGSIds
{
	public const string achievement_10_is_a_crowd = "YOUR_ACHIEVEMENT_10_IS_A_CROWD_ID";
	public const string achievement_stuntman = "YOUR_ACHIEVEMENT_STUNTMAN_ID";
	public const string achievement_indestructible = "YOUR_ACHIEVEMENT_INDESTRUCTIBLE_ID";
	public const string achievement_the_princess_is_in_another_castle = "YOUR_ACHIEVEMENT_THE_PRINCESS_IS_IN_ANOTHER_CASTLE_ID";
	public const string achievement_lucky_day = "YOUR_ACHIEVEMENT_LUCKY_DAY_ID";
	public const string achievement_paratroopers = "YOUR_ACHIEVEMENT_PARATROOPERS_ID";
	public const string achievement_hello_world = "YOUR_ACHIEVEMENT_HELLO_WORLD_ID";
	public const string achievement_the_king_of_dunes = "YOUR_ACHIEVEMENT_THE_KING_OF_DUNES_ID";
	public const string achievement_newbie = "YOUR_ACHIEVEMENT_NEWBIE_ID";
	public const string achievement_car_enthusiast = "YOUR_ACHIEVEMENT_CAR_ENTHUSIAST_ID";
	public const string achievement_5_is_a_bunch = "YOUR_ACHIEVEMENT_5_IS_A_BUNCH_ID";
	public const string achievement_rekt = "YOUR_ACHIEVEMENT_REKT_ID";
	public const string achievement_hoarder = "YOUR_ACHIEVEMENT_HOARDER_ID";
	public const string achievement_paparazzi = "YOUR_ACHIEVEMENT_PAPARAZZI_ID";
	public const string achievement_starting_out = "YOUR_ACHIEVEMENT_STARTING_OUT_ID";
	public const string achievement_moonwalk = "YOUR_ACHIEVEMENT_MOONWALK_ID";
	public const string achievement_over_the_rainbow = "YOUR_ACHIEVEMENT_OVER_THE_RAINBOW_ID";
	public const string achievement_arrr = "YOUR_ACHIEVEMENT_ARRR_ID";
	public const string achievement_wrath_of_the_gods = "YOUR_ACHIEVEMENT_WRATH_OF_THE_GODS_ID";
	/// <summary>
	/// One of the two leaderboard identifiers; the other, best score, is the last field.
	/// </summary>
	public const string leaderboard_total_score = "YOUR_LEADERBOARD_TOTAL_SCORE_ID";
	public const string achievement_roll_out = "YOUR_ACHIEVEMENT_ROLL_OUT_ID";
	public const string achievement_eight_ways_to_die = "YOUR_ACHIEVEMENT_EIGHT_WAYS_TO_DIE_ID";
	public const string achievement_bananarama = "YOUR_ACHIEVEMENT_BANANARAMA_ID";
	public const string achievement_5_in_the_garage = "YOUR_ACHIEVEMENT_5_IN_THE_GARAGE_ID";
	public const string achievement_true_hero = "YOUR_ACHIEVEMENT_TRUE_HERO_ID";
	public const string leaderboard_best_score = "YOUR_LEADERBOARD_BEST_SCORE_ID";
}
