/// <summary>
/// Phone features reached through the native plug-in; vibration follows the player's option.
/// </summary>
public class NativeManager
{
	public static readonly NativeManager Instance = new NativeManager();

	public void Vibrate(long milliseconds)
	{
		if (PlayerInfo.Instance.m_bVibrateOn) Device.Vibrate(milliseconds);
	}
}
