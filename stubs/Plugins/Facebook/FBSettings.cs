// Stand-in of the Facebook Unity SDK's FBSettings: no Facebook app is configured.
public static class FBSettings
{
	public static string AppId
	{
		get { return "0"; }
	}

	public static string AppLabel
	{
		get { return string.Empty; }
	}
}
