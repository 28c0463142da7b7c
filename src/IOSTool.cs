using UnityEngine;

#if UNITY_IOS
using System.Runtime.InteropServices;
#endif

public class IOSTool : MonoBehaviour
{
	#if UNITY_IOS
	[DllImport("__Internal")]
	private static extern string CFLocale ();

	public static string GetDeviceLocale ()
	{
		return CFLocale ();
	}
	#else

	public static string GetDeviceLocale ()
	{
		return null;
	}

	#endif
}
