/// <summary>
/// The stages PhotonController moves through, each reported in its OnStateChanged event.
/// </summary>
public enum ConnectionState
{
    NotConnected,
    ConnectingToServer,
    Server,
    ConnectingToLobby,
    Lobby
}
