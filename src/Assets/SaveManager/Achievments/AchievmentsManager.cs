/*
 * Links gameplay events to Google Play Games achievements and leaderboards through Unity's Social
 * API. Init must run first to activate the platform and sign in. After that, a report is sent only
 * while the player is authenticated and is dropped otherwise. Per-run counters are cleared in
 * PrestartGame, fed during play and turned into percentages in EndGame. Unlock and crash totals
 * live in the global SaveManager's persisted player data. Obstacle events are also passed on to
 * tasksManager, which must be assigned before they arrive.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using Assets.SaveManager.Achievments;
using Assets.SaveManager;
using MeltatoDriving;

namespace Assets.SaveManager.Achievments
{
	public class AchievmentsManager:MonoBehaviour{
		public  TasksManager tasksManager;
		
		private string bestScoreTableName = "YOUR_LEADERBOARD_ID_BEST_SCORE";

		private string totalScoreTableName = "YOUR_LEADERBOARD_ID_TOTAL_SCORE";

		private string gorillaAchName = "YOUR_ACHIEVEMENT_ID_GORILLA"; // кривой обезьяна
		private string octopusAchName = "YOUR_ACHIEVEMENT_ID_OCTOPUS"; // мистер длинная шея
		private string toraAchName = "YOUR_ACHIEVEMENT_ID_TORA" ; // Тора длинный лив
		private string sandWormAchName= "YOUR_ACHIEVEMENT_ID_SAND_WORM"; // сэндвормы
		private string forsageAchName = "YOUR_ACHIEVEMENT_ID_FORSAGE"; // Форсажи
		private string transformerAchName = "YOUR_ACHIEVEMENT_ID_TRANSFORMER"; //Трансформиеры
		private string best10AchName = "YOUR_ACHIEVEMENT_ID_BEST_10"; // 10 очков
		private string best100AchName = "YOUR_ACHIEVEMENT_ID_BEST_100" ;// 100 очков
		private string stuntMan = "YOUR_ACHIEVEMENT_ID_STUNTMAN"; //Каскадер
		private string shareVideo = "YOUR_ACHIEVEMENT_ID_SHARE_VIDEO"; // Видео меморекся
		private string sharePhoto = "YOUR_ACHIEVEMENT_ID_SHARE_PHOTO" ; // фото меморефся
		private string firstCharacterUnlock = "YOUR_ACHIEVEMENT_ID_FIRST_CHARACTER" ; // первый персонаж открыт
		private string fiveCharactersUnlock = "YOUR_ACHIEVEMENT_ID_FIVE_CHARACTERS" ; // пять персонажей открыто
		private string tenCharactersUnlock = "YOUR_ACHIEVEMENT_ID_TEN_CHARACTERS" ; // все персонажи открыты
		private string fiveVehiclesUnlock = "YOUR_ACHIEVEMENT_ID_FIVE_VEHICLES" ; // пять автомибилей открыто
		private string tenVehiclesUnlock = "YOUR_ACHIEVEMENT_ID_TEN_VEHICLES" ; // все автомибили открыто
		private string coins100OneRun= "YOUR_ACHIEVEMENT_ID_COINS_100_ONE_RUN" ; // за один забег 100 монет собрано



		private string obstacles10Push = "YOUR_ACHIEVEMENT_ID_OBSTACLES_10_PUSH" ;// 10 обстаклов сбито
		private string unlockMoreThanCommon = "YOUR_ACHIEVEMENT_ID_UNLOCK_MORE_THAN_COMMON" ; // открыт более чем обычный
		private string moonRoad = "YOUR_ACHIEVEMENT_ID_MOON_ROAD" ; // заезд на луне
		private string dragonKnight = "YOUR_ACHIEVEMENT_ID_DRAGON_KNIGHT" ; // рыцарь драгон
	    private string fungalKindom = "YOUR_ACHIEVEMENT_ID_FUNGAL_KINGDOM" ;// грибное королевство
		private string pirateShips = "YOUR_ACHIEVEMENT_ID_PIRATE_SHIPS" ; // пираты
		private string rainbowUnicorn = "YOUR_ACHIEVEMENT_ID_RAINBOW_UNICORN" ; // единорожки и радуга


		private string[] obstacleTypes;

		// уровневая статиска пользователя. достижения
		private int lvlObstaclesCrashed=0;

		private int lvlObstaclesPassed=0;

		/// <summary>
		/// Per-run push count, cleared in PrestartGame, incremented by ObstaclePushed and turned
		/// into a percentage in EndGame.
		/// </summary>
		private int lvlObstaclesPushed=0;

		/// <summary>
		/// Per-run coin total, cleared in PrestartGame and summed by CoinsCollected.
		/// </summary>
		private int lvlCoinsCollected=0;

		/// <summary>
		/// Builds a default client configuration and activates Play Games as the Social platform.
		/// The PlayerPrefs flag defaults to -1, so the first launch uses interactive sign-in and
		/// sets the flag to 1 whatever the outcome. Later launches call the platform's Authenticate
		/// with the silent flag set.
		/// </summary>
		public void Init(){
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
				.Build();

			PlayGamesPlatform.InitializeInstance (config);
			// recommended for debugging:
			PlayGamesPlatform.DebugLogEnabled = true;
			// Activate the Google Play Games platform
			PlayGamesPlatform.Activate();
			if (PlayerPrefs.GetInt ("GPG_Authenticated_On_Launch", -1) <= 0) {
				Social.localUser.Authenticate ((bool success) => {
					PlayerPrefs.SetInt ("GPG_Authenticated_On_Launch", 1);
				});
			} else {

				// вход в свой акк
				PlayGamesPlatform.Instance.Authenticate ((bool success) => {

				}, true);
			}
		}
			

		/// <summary>
		/// Sends percent, on Social's 0 to 100 scale, only while signed in. Nothing is queued when
		/// signed out, and the callback ignores the outcome, so a failed report is lost.
		/// </summary>
		public void ReportAchievments(string identifier, float percent,float step, bool completionShow){
				if (PlayGamesPlatform.Instance.IsAuthenticated ()) {
					Social.ReportProgress (identifier, percent, (bool succeed) => {							
					});
				}
		}

		/// <summary>
		/// Same sign-in rule as ReportAchievments; the result is not checked.
		/// </summary>
		public void ReportScore(string tableID, long scoreValue){
			
			if (PlayGamesPlatform.Instance.IsAuthenticated ()) {

				Social.ReportScore (scoreValue, tableID, (bool succeed) => {
					
				});
			}
		}
		// показываем юай - нажали на лидерборд
		public void ShowBestScore(){
			if (PlayGamesPlatform.Instance.IsAuthenticated ()) {
				Social.ShowLeaderboardUI();
			} else {
				// When signed out, signs in first and opens the leaderboard UI from the callback
				// whether or not sign-in succeeded.
				Social.localUser.Authenticate ((bool success) => {
				
					Social.ShowLeaderboardUI();
				});
			}
		}
		public void ShowAchievments(){
			
			if (PlayGamesPlatform.Instance.IsAuthenticated ()) {
				Social.ShowAchievementsUI();
			} else {
				Social.localUser.Authenticate ((bool success) => {
					Social.ShowAchievementsUI();
				});
			}
		}

		// interface 
		public void PrestartGame(vehicleType vType, heroType hType, roadType rType){
			// Per-run counters start from zero here, so a run's totals are only valid after this
			// call.
			lvlObstaclesPushed = 0;
			lvlCoinsCollected = 0;
			// Combo and road achievements unlock at run start from the chosen vehicle, hero and
			// road alone.
			CheckHeroVehiclesCombo (vType, hType);
			CheckRoads (rType);
		}
		public void EndGame(){
			// The push count is scaled by 10, so ten pushes complete it; 3 pushes report 30.
			ReportAchievments (obstacles10Push, lvlObstaclesPushed*10, 10, true);
			// Coins count directly as percent, so 100 coins in one run complete it; 45 coins
			// report 45.
			ReportAchievments (coins100OneRun, lvlCoinsCollected,1, true);

			ReportEndGameScores ();
			// best score and total

		}

		private void CheckHeroVehiclesCombo(vehicleType vType, heroType hType){
			// Either dragon vehicle counts when paired with the white knight.
			if ((vType == vehicleType.drakon || vType == vehicleType.dragon_fire)&& hType == heroType.whiteKnight) {
				ReportAchievments (dragonKnight, 100,100, true);
			}
			if (vType == vehicleType.ships && hType == heroType.pirate) {
				ReportAchievments (pirateShips, 100,100, true);
			}
			if (vType == vehicleType.rainbow && hType == heroType.unicorn) {
				ReportAchievments (rainbowUnicorn, 100,100, true);
			}
		}
		private void CheckRoads(roadType rType){
			if (rType == roadType.moon) {
				ReportAchievments (moonRoad, 100,100, true);
			}
			if (rType == roadType.mashrooms) {
				ReportAchievments (fungalKindom, 100,100, true);
			}
		}
		/// <summary>
		/// Increments the persisted character count and then reports milestones. Exact counts of 5
		/// and 10 are always reported. Below those, partial progress is sent only when not
		/// restoring; for example, 3 characters give 100*3/5 = 60. Above a milestone nothing more
		/// is sent for it. The global:: prefix is needed because the enclosing namespace
		/// Assets.SaveManager would otherwise hide the SaveManager class.
		/// </summary>
		public void CharacterUnlocked(GMProductInfo pInfo, bool isRestoring){
			global::SaveManager.playersDataSave.charactersUnlocked++;
			if (global::SaveManager.playersDataSave.charactersUnlocked == 1) {
				ReportAchievments (firstCharacterUnlock, 100,100, true);
			}
			if (global::SaveManager.playersDataSave.charactersUnlocked == 5) {
				ReportAchievments (fiveCharactersUnlock, 100 * global::SaveManager.playersDataSave.charactersUnlocked / 5f,20, true);
			} else {
				if (global::SaveManager.playersDataSave.charactersUnlocked < 5 && !isRestoring) {
					ReportAchievments (fiveCharactersUnlock, 100 * global::SaveManager.playersDataSave.charactersUnlocked / 5f,20, false);
				}
			}
			if (global::SaveManager.playersDataSave.charactersUnlocked == 10) {
				ReportAchievments (tenCharactersUnlock, 100 * global::SaveManager.playersDataSave.charactersUnlocked / 10f,10, true);
			} else {

				if (global::SaveManager.playersDataSave.charactersUnlocked < 10 && !isRestoring) {

					ReportAchievments (tenCharactersUnlock, 100 * global::SaveManager.playersDataSave.charactersUnlocked / 10f,10, false);
				}
			}
			// Any category above zero counts as rarer than common. Only the first such unlock
			// triggers the achievement, though the count keeps rising.
			if (pInfo.category > 0) {
				global::SaveManager.playersDataSave.rareUnlocked++;
				if (global::SaveManager.playersDataSave.rareUnlocked == 1) {
					ReportAchievments (unlockMoreThanCommon, 100,100, true);
				}
			}
			global::SaveManager.Instance.playersData.SaveData();
		}
		/// <summary>
		/// Same scheme as CharacterUnlocked without a first-unlock step; the 7th vehicle reports
		/// 100*7/10 = 70 toward the ten-vehicle goal when not restoring.
		/// </summary>
		public void VehicleUnlocked(GMProductInfo pInfo, bool isRestoring){
			global::SaveManager.playersDataSave.vehiclesUnlocked++;

			if (global::SaveManager.playersDataSave.vehiclesUnlocked == 5) {
				ReportAchievments (fiveVehiclesUnlock, 100 * global::SaveManager.playersDataSave.vehiclesUnlocked / 5f,20, true);
			} else {
				if (global::SaveManager.playersDataSave.vehiclesUnlocked < 5 && !isRestoring) {
					ReportAchievments (fiveVehiclesUnlock, 100 * global::SaveManager.playersDataSave.vehiclesUnlocked / 5f,20, false);
				}
			}
			if (global::SaveManager.playersDataSave.vehiclesUnlocked == 10) {
				ReportAchievments (tenVehiclesUnlock, 100 * global::SaveManager.playersDataSave.vehiclesUnlocked / 10f,10, true);
			} else {
				if (global::SaveManager.playersDataSave.vehiclesUnlocked < 10 && !isRestoring) {
					ReportAchievments (tenVehiclesUnlock, 100 * global::SaveManager.playersDataSave.vehiclesUnlocked / 10f,10, false);
				}
			}
			// rareUnlocked is shared with characters, so the first rare item of either kind
			// unlocks the achievement.
			if (pInfo.category > 0) {
				global::SaveManager.playersDataSave.rareUnlocked++;
				if (global::SaveManager.playersDataSave.rareUnlocked == 1) {
					ReportAchievments (unlockMoreThanCommon, 100,100, true);
				}
			}
			global::SaveManager.Instance.playersData.SaveData();
		}

		public void ObstaclePassed(GameObject obstacle){

			tasksManager.ObstaclePassed (obstacle);

			// обгоняние конкретных бочек
			checkAchievmentObstacle (obstacle.name);
		}
		public void ObstacleCrashed(GameObject obstacle){
			// Uses the lifetime crash total as the percentage, so 100 crashes overall complete it;
			// 37 crashes report 37. The data is not saved here.
			global::SaveManager.playersDataSave.CrashObstaclesCount++;
			ReportAchievments (stuntMan, global::SaveManager.playersDataSave.CrashObstaclesCount,1, true);

			tasksManager.ObstacleCrashed (obstacle);
		}
		public void ObstaclePushed(GameObject obstacle){

			tasksManager.ObstaclePushed (obstacle);

			lvlObstaclesPushed++;
		}
		public void ReportEndGameScores(){			
			// Both values come from saved player data rather than from this run's counters.
			ReportBestScore( global::SaveManager.playersDataSave.BestPoints);
			// The total leaderboard receives the lifetime count of passed obstacles.
			ReportTotalScore( global::SaveManager.playersDataSave.TotalObstaclesPassed);
		}


		private void ReportBestScore(int bestScore){
			// A best score of 4 reports 40 toward the 10-point goal and 4 toward the 100-point
			// goal; scores past the target give values above 100.
			ReportAchievments(best10AchName,bestScore*100f/10,10, true);
			ReportAchievments(best100AchName,bestScore*100f/100,1, true);
			ReportScore (bestScoreTableName, bestScore);
		}
		private void ReportTotalScore(int totalScore){

			ReportScore (totalScoreTableName, totalScore);
		}

		/// <summary>
		/// Compares the GameObject name exactly and case-sensitively. Several sand worm parts, or
		/// both foesage names, map to one achievement, and any other name is ignored.
		/// </summary>
		private void checkAchievmentObstacle(string obstacleName){
			//gorillaAchName
			if (obstacleName == "kong") {
				ReportAchievments(gorillaAchName,100,100, true);
			}
			if (obstacleName == "Oktupus") {//octopusAchName
				ReportAchievments(octopusAchName,100,100, true);
			}
			if (obstacleName == "Thor") {// toraAchName
				ReportAchievments(toraAchName,100,100, true);
			}
			if (obstacleName == "transformer") {// transformerAchName
				ReportAchievments(transformerAchName,100,100, true);
			}
			if (obstacleName == "sand_worm_head"|| obstacleName == "sand_worm_head_forward"||obstacleName == "sand_worm_middle"|| obstacleName == "sand_worm_none"|| obstacleName == "sand_worm_right") {// sandWormAchName
				ReportAchievments(sandWormAchName,100,100, true);
			}
			if (obstacleName == "foesage1"|| obstacleName == "foesage2") {// forsageAchName
				ReportAchievments(forsageAchName,100,100, true);

			}

				
			
		}


		/// <summary>
		/// Each call reports full completion again.
		/// </summary>
		public void VideoShared(){
			ReportAchievments (shareVideo,100,100, true);
		}
		public void ScreenShotShared(){
			ReportAchievments (sharePhoto,100,100, true);
		}

		/// <summary>
		/// Adds to the per-run coin total that EndGame reports.
		/// </summary>
		public void CoinsCollected(int count){
			lvlCoinsCollected+=count;
		}









	}

}
