/// <summary>
/// Download state of the data patch. This build ships no patch data (the tables come through
/// WWWData), so there is never anything to wait for.
/// </summary>
public static class PatchManager
{
	public static bool IsDone()
	{
		return true;
	}
}
