// Stand-in of the FFTDP sign-in SDK manager: never authenticates; the device address is the loopback one.
using UnityEngine;

public class FFTDPManager : MonoBehaviour
{
	public void Create()
	{
		Debug.Log("FFTDPManager.Create");
	}

	public void GGAuthen(string facebookId, string email)
	{
		Debug.Log("FFTDPManager.GGAuthen " + facebookId + ": authentication is not available in this stand-in");
	}

	public string GetIpAddress()
	{
		return "127.0.0.1";
	}
}
