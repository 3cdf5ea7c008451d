// Stand-in for the game server and the Google sheet host (filled by the issue "Server, player state and data tables").
public static class GameServer
{
}
