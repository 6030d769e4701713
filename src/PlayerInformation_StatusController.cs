/*
 * Unity component that stores the latest PlayerInfo handed to UpdateUI, next to public references
 * to attack, defense and PM status controllers.
 */
using UnityEngine;

public class PlayerInformation_StatusController : MonoBehaviour
{
	public PlayerInfo pInfo;

	//Attack
	public PlayerInformation_StatusAttackController objectAttack;

	//Defense
	public PlayerInformation_StatusDefenseController objectDefense;

	public PlayerInformation_StatusPMController objectPM;
	void Start () {}
	
	void Update () {}
	
	public void UpdateUI (PlayerInfo pPlayerInfo)
	{
		// Replaces any earlier info, including with null.
		pInfo = pPlayerInfo;
	}
}
