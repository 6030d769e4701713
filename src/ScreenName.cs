/// <summary>
/// Scene names as Application.LoadLevel and Application.loadedLevelName use them.
/// </summary>
public static class ScreenName
{
	public const string Login = "Login";
	public const string CreateUser = "CreateUser";
	public const string ConnectError = "ConnectError";
	public const string Main = "Main";
	public const string Match = "Match";
	public const string News = "News";
	public const string Training = "Training";
	public const string Finance = "Finance";
	public const string Tour = "Tour";
}
