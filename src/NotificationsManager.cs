/*
 * Nudges players who have not opted into local notifications with a modal shown at lengthening
 * intervals, and schedules gift and rewarded-video notifications whenever the app loses focus. The
 * opt-in is a PlayerPrefs flag, while the modal countdowns and intervals live in the players' save
 * data and are saved after each change. Notifications are scheduled only after the player has
 * opted in. On regaining focus, pending notifications 1 and 2 are cancelled and the gift
 * controller rechecks for a new gift.
 */
#region Using Directives

using UnityEngine;

using System;


#endregion

public class NotificationsManager : MonoBehaviour
{

	/// <summary>
	/// Set to 1 only by RegisterForNotifications. An absent key reads as -1, which counts as not
	/// opted in.
	/// </summary>
	private const string registerNotificationPrefskey = "register_notifications";

	[SerializeField]
	private Sprite giftNotificationSprite;
	[SerializeField]
	private Sprite goldModeNotificationSprite;

	private Color32 notificationBackground = new Color32(0, 160, 10, 255);

	/// <summary>
	/// Does nothing before 10 games or once opted in. Otherwise each call either decrements the
	/// countdown or, when it has reached zero or below, shows the modal and restarts the countdown.
	/// </summary>
	public void CheckGiftRegisterNotification()
	{
		if(SaveManager.playersDataSave.gamesPlayed < 10)
			return;

		if(!AreNotificationsEnabled())
		{
			if(SaveManager.playersDataSave.notificationGiftModalLeftCounts <= 0)
			{
				// The interval grows by one per showing, so gaps lengthen. For example, interval 2
				// becomes 3 and the countdown becomes 3. The next three calls decrement it to 0,
				// and the fourth shows the modal again.
				ScheduleNextGiftModalWindow();
				GameController.Instance.canvasGame.modalWindow.Show(
					I2.Loc.ScriptLocalization.Get("notification_modal_gift"),
					I2.Loc.ScriptLocalization.Get("modal_no"),
					I2.Loc.ScriptLocalization.Get("modal_yes"),
					giftNotificationSprite, null,
					RegisterForNotifications,
					new Color(0, 0.5f, 1, 1));
			}
			else
			{
				SaveManager.playersDataSave.notificationGiftModalLeftCounts--;
			}

			// Saves in both branches, so a decremented countdown survives a restart.
			SaveManager.Instance.playersData.SaveData();
		}
	}

	/// <summary>
	/// Same flow as the gift check, with its own countdown, interval and sprite.
	/// </summary>
	public void CheckGoldModeRegisterNotification()
	{
		if(SaveManager.playersDataSave.gamesPlayed < 10)
			return;

		if(!AreNotificationsEnabled())
		{
			if(SaveManager.playersDataSave.notificationGoldModeModalLeftCounts <= 0)
			{
				ScheduleNextGoldModeModalWindow();
				GameController.Instance.canvasGame.modalWindow.Show(
					I2.Loc.ScriptLocalization.Get("notification_modal_gold_mode"),
					I2.Loc.ScriptLocalization.Get("modal_no"),
					I2.Loc.ScriptLocalization.Get("modal_yes"),
					goldModeNotificationSprite, null,
					RegisterForNotifications,
					new Color(0, 0.5f, 1, 1));
			}
			else
			{
				SaveManager.playersDataSave.notificationGoldModeModalLeftCounts--;
			}

			SaveManager.Instance.playersData.SaveData();
		}
	}

	private void ScheduleNextGiftModalWindow()
	{
		SaveManager.playersDataSave.notificationGiftModalInterval++;
		SaveManager.playersDataSave.notificationGiftModalLeftCounts = SaveManager.playersDataSave.notificationGiftModalInterval;
		SaveManager.Instance.playersData.SaveData();
	}

	private void ScheduleNextGoldModeModalWindow()
	{
		SaveManager.playersDataSave.notificationGoldModeModalInterval++;
		SaveManager.playersDataSave.notificationGoldModeModalLeftCounts = SaveManager.playersDataSave.notificationGoldModeModalInterval;
		SaveManager.Instance.playersData.SaveData();
	}

	private void RegisterForNotifications()
	{
		PlayerPrefs.SetInt(registerNotificationPrefskey, 1);
	}

	private bool AreNotificationsEnabled()
	{
		return PlayerPrefs.GetInt(registerNotificationPrefskey, -1) > 0;
	}

	/// <summary>
	/// Skips the gift check while genTutorial returns true.
	/// </summary>
	public void StartDelayed()
	{
		if(GameController.Instance.roadGenerator.genTutorial())
			return;

		CheckGift(0);
	}

	/// <summary>
	/// Cancels pending notifications 1 and 2, the ids used by the gift and video senders, before
	/// asking for a new gift.
	/// </summary>
	private void CheckGift(float time)
	{
		LocalNotification.CancelNotification(1);
		LocalNotification.CancelNotification(2);
		
		GameController.Instance.canvasGame.giftController.checkNewGift();		
	}

	private void OnApplicationFocus(bool focused)
	{
		if(!AreNotificationsEnabled())
			return;
		
		if (focused)
		{
			CheckGift(0);
		}
		else
		{
			DateTime giftFireDate = DateTime.Now;
			DateTime videoFireDate = DateTime.Now;
			
			float giftShowTimeInterval 	= GameController.Instance.canvasGame.giftController.GetNotificationFireInterval();
			float videoShowTimeInterval = AdManager.Instance.GetNotificationFireInterval();

			// Keeps the video at least NotificationFireBtwMinutes after the gift. With a gift at
			// 3600 s, a video at 3700 s and 30 minutes, the gap of 100 s is under 1800 s, so the
			// video moves to 5400 s. A video up to 1800 s earlier than the gift is also moved
			// after it.
			if (Mathf.Abs(giftShowTimeInterval - videoShowTimeInterval) < 60 * SaveManager.fuseDataSave.NotificationFireBtwMinutes)
			{
				videoShowTimeInterval = giftShowTimeInterval + 60 * SaveManager.fuseDataSave.NotificationFireBtwMinutes;
			}
			
			giftFireDate 	= giftFireDate.AddSeconds(giftShowTimeInterval);
			videoFireDate 	= videoFireDate.AddSeconds(videoShowTimeInterval);
			
			bool giftWithSound = true;
			bool videoWithSound = true;
			
			// A notification keeps its sound only if the local hour at which it fires lies between
			// NotificationMinHour and NotificationMaxHour inclusive.
			if (giftFireDate.Hour < SaveManager.fuseDataSave.NotificationMinHour)
			{
				giftWithSound = false;
			}

			if (giftFireDate.Hour > SaveManager.fuseDataSave.NotificationMaxHour)
			{
				giftWithSound = false;
			}
			
			if (videoFireDate.Hour < SaveManager.fuseDataSave.NotificationMinHour)
			{
				videoWithSound = false;
			}
			
			if (videoFireDate.Hour > SaveManager.fuseDataSave.NotificationMaxHour)
			{
				videoWithSound = false;
			}
			
			// Schedules the gift only after the tutorial and only when giftPeriods is positive.
			if (!SaveManager.playersDataSave.genTutorial && SaveManager.playersDataSave.giftPeriods > 0)
				SendGiftNotification(giftFireDate, giftWithSound);
			
			if (AdManager.Instance.CheckShowRewardedVideo())
			{
				GameController.Instance.canvasGame.adsCoinsScreen.firstShow = true;
				SendRewardVideoNotification(videoFireDate, videoWithSound);
			}

			Debug.Log("GIFT CONTROLLER: Gift date - " + giftFireDate + ".  Video date - " + videoFireDate);
			
		}
	}


	private void SendGiftNotification(DateTime fireDate, bool withSound)
	{
		string localTitle = I2.Loc.ScriptLocalization.Get("notification_title");
		string localBody = I2.Loc.ScriptLocalization.Get("notification_body");

		// Seconds are measured again from now, and a fire time not in the future is dropped.
		// Adding 0.5 before the cast to long rounds to the nearest second, so 59.6 becomes 60.
		double secondsTilFire = (fireDate - DateTime.Now).TotalSeconds;

		if (secondsTilFire > 0)
		{
			Debug.LogError("Sending gift notification in - " + secondsTilFire);

			LocalNotification.SendNotification(1, (long)(secondsTilFire + 0.5f), localTitle, localBody,notificationBackground, withSound, withSound, true, "notify_icon_big", LocalNotification.NotificationExecuteMode.Inexact);
		}
	}

	private void SendRewardVideoNotification(DateTime fireDate, bool withSound)
	{

		string localTitle = I2.Loc.ScriptLocalization.Get("notifitcation_video_title");
		string localBody = I2.Loc.ScriptLocalization.Get("notifitcation_video_body");

		double secondsTilFire = (fireDate - DateTime.Now).TotalSeconds;

		if (secondsTilFire > 0)
		{
			Debug.LogError("Sending rewarded notification in - " + secondsTilFire);
			
			// Uses id 2, matching the cancel in CheckGift, and passes an empty big-icon name.
			LocalNotification.SendNotification(2, (long)(secondsTilFire + 0.5f), localTitle, localBody, notificationBackground, withSound, withSound, true, string.Empty, LocalNotification.NotificationExecuteMode.Inexact);
		}
	}
}
