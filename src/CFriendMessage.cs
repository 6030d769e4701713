/*
 * Carries the name and number that Friend_Controller shows in its invite alarm popup.
 */
using UnityEngine;

public class CFriendMessage
{
	public string			strName;
	public int				nFP;
}
