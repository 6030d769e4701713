/// <summary>
/// The push-notification device token reported by the platform, wrapped for dispatch.
/// </summary>
public class FFDeviceToken
{
	private string tokenString;

	public FFDeviceToken(string tokenString)
	{
		this.tokenString = tokenString;
	}

	public string TokenString
	{
		get { return tokenString; }
	}
}
