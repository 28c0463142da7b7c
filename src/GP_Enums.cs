/// <summary>
/// Groups integer codes for game activity results, invitations, quests, real-time rooms and
/// turn-based matches, with each member's number fixed explicitly so that an integer cast maps by
/// these values.
/// </summary>
public enum GP_GamesActivityResultCodes
{
    /// <summary>
    /// RESULT_OK is -1 and RESULT_CANCELED is 0, so a zero or default-initialized value reads as
    /// canceled rather than success.
    /// </summary>
    RESULT_OK = -1,
    RESULT_CANCELED = 0,
    RESULT_FIRST_USER = 1,
    /// <summary>
    /// Failure codes run consecutively from 10001 through 10008.
    /// </summary>
    RESULT_RECONNECT_REQUIRED = 10001,
    RESULT_SIGN_IN_FAILED = 10002,
    RESULT_LICENSE_FAILED = 10003,
    RESULT_APP_MISCONFIGURED = 10004,
    RESULT_LEFT_ROOM = 10005,
    RESULT_NETWORK_FAILURE = 10006,
    RESULT_SEND_REQUEST_FAILED = 10007,
    RESULT_INVALID_ROOM = 10008
}

public enum GP_InvitationType
{
    INVITATION_TYPE_REAL_TIME = 0,
    INVITATION_TYPE_TURN_BASED = 1
}

public enum GP_QuestSortOrder
{
    SORT_ORDER_RECENTLY_UPDATED_FIRST = 0,
    SORT_ORDER_ENDING_SOON_FIRST = 1
}

public enum GP_QuestState
{
    /// <summary>
    /// Quest states start at 1, so default(GP_QuestState) is 0 and matches no named member.
    /// </summary>
    STATE_UPCOMING = 1,
    STATE_OPEN = 2,
    STATE_ACCEPTED = 3,
    STATE_COMPLETED = 4,
    STATE_EXPIRED = 5,
    STATE_FAILED = 6
}

public enum GP_RTM_MessageType
{
    /// <summary>
    /// Uses the same 0 and 1 values as GP_RTM_PackageType, so an integer cast maps Reliable to
    /// RELIABLE and Unreliable to UNRELIABLE.
    /// </summary>
    Reliable = 0,
    Unreliable = 1
}

public enum GP_RTM_PackageType
{
    RELIABLE = 0,
    UNRELIABLE = 1
}

public enum GP_RTM_ParticipantStatus
{
    STATUS_NOT_INVITED_YET = 0,
    STATUS_INVITED = 1,
    STATUS_JOINED = 2,
    STATUS_DECLINED = 3,
    STATUS_LEFT = 4,
    STATUS_FINISHED = 5,
    STATUS_UNRESPONSIVE = 6
}

public enum GP_RTM_RoomStatus
{
    /// <summary>
    /// ROOM_VARIANT_DEFAULT is -1, below the room statuses numbered 0 to 3;
    /// default(GP_RTM_RoomStatus) is ROOM_STATUS_INVITING, not this member.
    /// </summary>
    ROOM_VARIANT_DEFAULT = -1,
    ROOM_STATUS_INVITING = 0,
    ROOM_STATUS_AUTO_MATCHING = 1,
    ROOM_STATUS_CONNECTING = 2,
    ROOM_STATUS_ACTIVE = 3
}

public enum GP_TBM_MatchStatus
{
    MATCH_STATUS_AUTO_MATCHING = 0,
    MATCH_STATUS_ACTIVE = 1,
    MATCH_STATUS_COMPLETE = 2,
    MATCH_STATUS_EXPIRED = 3,
    MATCH_STATUS_CANCELED = 4
}

public enum GP_TBM_MatchTurnStatus
{
    MATCH_TURN_STATUS_INVITED = 0,
    MATCH_TURN_STATUS_MY_TURN = 1,
    MATCH_TURN_STATUS_THEIR_TURN = 2,
    MATCH_TURN_STATUS_COMPLETE = 3
}

public enum GP_TBM_MatchesSortOrder
{
    SORT_ORDER_MOST_RECENT_FIRST = 0,
    SORT_ORDER_SOCIAL_AGGREGATION = 1
}
