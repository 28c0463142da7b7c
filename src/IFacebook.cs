/*
 * Declares Facebook enums for profile image sizes, HTTP methods, request states, request actions,
 * permissions and gender.
 */
using UnityEngine;

public enum FB_ProfileImageSize
{
	large,
	normal,
	small,
	square
}

public enum FB_HttpMethod
{
	GET,
	POST,
	DELETE
}

public enum FB_AppRequestState
{
	Pending,
	Deleted
}

public enum FB_RequestActionType
{
	Send,
	AskFor,
	Turn,
	Undefined
}

public enum FB_PermissionStatus
{
	Granted,
	Declined
}

public enum FB_Gender
{
	/// <summary>
	/// Gender starts at 1, so a zero value matches no member.
	/// </summary>
	Male = 1,
	Female = 2
}
