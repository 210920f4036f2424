/// <summary>
/// Groups numeric status codes for GP_RTM messages, packages, rooms and participants, for GP_TBM
/// matches and turns, and for quests. Values are explicit, so an integer code casts directly to the
/// matching member. ROOM_VARIANT_DEFAULT is the only negative value. GP_QuestState starts at 1, so
/// its default value 0 names no member.
/// </summary>
public enum GP_RTM_MessageType
{
    Reliable = 0,
    Unreliable = 1
}

public enum GP_RTM_PackageType
{
    RELIABLE = 0,
    UNRELIABLE = 1
}

public enum GP_RTM_RoomStatus
{
    ROOM_VARIANT_DEFAULT = -1,
    ROOM_STATUS_INVITING = 0,
    ROOM_STATUS_AUTO_MATCHING = 1,
    ROOM_STATUS_CONNECTING = 2,
    ROOM_STATUS_ACTIVE = 3,
}

public enum GP_RTM_ParticipantStatus
{
    STATUS_NOT_INVITED_YET = 0,
    STATUS_INVITED = 1,
    STATUS_JOINED = 2,
    STATUS_DECLINED = 3,
    STATUS_LEFT = 4,
    STATUS_FINISHED = 5,
    STATUS_UNRESPONSIVE = 6,
}

public enum GP_TBM_MatchesSortOrder
{
    SORT_ORDER_MOST_RECENT_FIRST = 0,
    SORT_ORDER_SOCIAL_AGGREGATION = 1
}

public enum GP_TBM_MatchStatus
{
    MATCH_STATUS_AUTO_MATCHING = 0,
    MATCH_STATUS_ACTIVE = 1,
    MATCH_STATUS_COMPLETE = 2,
    MATCH_STATUS_EXPIRED = 3,
    MATCH_STATUS_CANCELED = 4,
}

public enum GP_TBM_MatchTurnStatus
{
    MATCH_TURN_STATUS_INVITED = 0,
    MATCH_TURN_STATUS_MY_TURN = 1,
    MATCH_TURN_STATUS_THEIR_TURN = 2,
    MATCH_TURN_STATUS_COMPLETE = 3
}

public enum GP_QuestState
{
    STATE_UPCOMING = 1,
    STATE_OPEN = 2,
    STATE_ACCEPTED = 3,
    STATE_COMPLETED = 4,
    STATE_EXPIRED = 5,
    STATE_FAILED = 6
}
