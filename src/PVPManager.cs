/// <summary>
/// Two-player mode over the legacy Unity network. No peer is ever connected here, so this player
/// never drives a remote hero and Enter only starts the local round.
/// </summary>
public class PVPManager
{
	public static readonly PVPManager Instance = new PVPManager();

	/// <summary>True when this peer drives the hero and forwards its input to the others.</summary>
	public static bool IsHero;

	public void Enter()
	{
		IsHero = false;
	}
}
