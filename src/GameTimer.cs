using UnityEngine;

public class GameTimer : MonoBehaviour
{
	
	private int updatesCount = 0;
	private static GameTimer _instance;
	public static GameTimer Instance{get{
			return _instance;
		}}

	/// <summary>
	/// The offset is worked out once and cached, so a time zone or daylight saving change during
	/// the session is not seen.
	/// </summary>
	private static int? _localOffset;
	public static int localOffset{
		get{
			if (_localOffset == null)
			{
				_localOffset = getLocalOffset();
			}
			return _localOffset.Value;
		}
		
	}

	public static int getCurrentDayUTCTimeStamp()
	{
		System.DateTime date = System.DateTime.UtcNow;
		System.DateTime dt00 = new System.DateTime(date.Year, date.Month, date.Day);
		int unixTimestamp = (int)(dt00.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;
		return unixTimestamp;
	}

	public static int getCurrentDayTimeStamp()
	{
		
		// This is based on the UTC calendar day, so near midnight it can belong to a different day
		// than the local date.
		return getCurrentDayUTCTimeStamp() + localOffset;
	}

	/// <summary>
	/// Получить локальное UTCTimeStamp
	/// </summary>
	/// <returns>время в секундах с 1970 года</returns>
	public static int getUTCTimeStamp()
	{
		System.DateTime currentUTC = System.DateTime.UtcNow;
		int unixTimestamp = (int)(currentUTC.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;
		return unixTimestamp;
	}

	/// <summary>
	/// Получить локальное TimeStamp
	/// </summary>
	/// <returns>время в секундах с 1970 года</returns>
	public static int getTimeStamp()
	{
		return getUTCTimeStamp() + localOffset;
	}

	/// <summary>
	/// возвращает смещение относительно UTCTime. Это и есть таймзона
	/// </summary>
	/// <returns>-7200 +8000</returns>
	public static int getLocalOffset()
	{
		System.DateTime utc = System.DateTime.UtcNow;
		System.DateTime local = System.DateTime.Now;
		// Local minus UTC, in seconds. For example, UTC+3 gives 10800 and UTC-2 gives -7200.
		int unixOffset = 
			(int)(local.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds -
				(int)(utc.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;
		return unixOffset;
	}

	/// <summary>
	/// Возвращает текущий день недели.
	/// </summary>
	public static int getCurentDayOfWeek()
	{
		//Starts from SUNDAY
		return  (int)System.DateTime.Now.DayOfWeek;
	}

}
