/*
 * When SetData is called, shows the configured server IP, port and version in UI fields and logs
 * the IP.
 */
using UnityEngine;
using F1Logger;

public class IPSetter : MonoBehaviour
{
	
    public UIInput IP;
    public UIInput Port;
    public UILabel version;
    void Start()
    {
    }

    public void SetData()
    {
		IP.text = Config.serverIp;
        Port.text = Config.serverPort;
        version.text = Config.strVersion;
		F1Logger.Logger.Log(Config.serverIp);
    }
}
