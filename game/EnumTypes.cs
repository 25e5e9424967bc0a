#pragma warning disable 1591



public enum PhotonLogLevel { ErrorsOnly, Informational, Full }
public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable }
public enum OnSerializeTransform { OnlyPosition, OnlyRotation, OnlyScale, PositionAndRotation, All }
public enum OnSerializeRigidBody { OnlyVelocity, OnlyAngularVelocity, All }
public enum PhotonTargets
{
    All = 0,
    Others = 1,
    MasterClient = 2,
    AllBuffered = 3,
    OthersBuffered = 4,
}

public enum GameCenterLeaderboardTimeScope
{ 
Today = 0,
Week = 1,
AllTime = 2 
}

public enum ConnectionState
{
    Disconnected = 0,
    Connecting = 1,
    Connected = 2,
    Disconnecting = 3,
    InitializingApplication = 4,
}

/// <summary>
/// Values are explicit codes, not a 0-based sequence, and are not listed in numeric order; casting
/// any other int gives an unnamed value.
/// </summary>
public enum DisconnectCause
{
    ExceptionOnConnect = 1023,
    TimeoutDisconnect = 1040,
    InternalReceiveException = 1039,
    DisconnectByServer = 1041,
    DisconnectByServerLogic = 1043,
    DisconnectByServerUserLimit = 1042,
    Exception = 1026,
}

public enum PeerState
{
    Uninitialized = 0,
    PeerCreated = 1,
    Connecting = 2,
    Connected = 3,
    Queued = 4,
    Authenticated = 5,
    JoinedLobby = 6,
    DisconnectingFromMasterserver = 7,
    ConnectingToGameserver = 8,
    ConnectedToGameserver = 9,
    Joining = 10,
    Joined = 11,
    Leaving = 12,
    DisconnectingFromGameserver = 13,
    ConnectingToMasterserver = 14,
    ConnectedComingFromGameserver = 15,
    QueuedComingFromGameserver = 16,
    Disconnecting = 17,
    Disconnected = 18,
    ConnectedToMaster = 19,
}

/// <summary>
/// Internal, so usable only within this assembly, unlike the public enums beside it.
/// </summary>
internal enum JoinType
{
    CreateGame,
    JoinGame,
    JoinRandomGame,
}

public enum TTSQueueMode
{
    Flush = 0,
    Add = 1,
}
