using UnityEngine;

/// <summary>
/// Opens a manager's profile from a list row. SendMgrInfoPacket sends the manager-info request
/// (CI_ManagerInfoDBRequest, or the bot request for a negative CSN) through the manager-info
/// popup, which shows itself when the answer arrives.
/// </summary>
public class MgrInfoOpenPopup : MonoBehaviour
{
	public void SendMgrInfoPacket(int nCSN)
	{
		MoManagerInfoPopup.RequestShow(nCSN);
	}
}
