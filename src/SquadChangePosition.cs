/*
 * One slot in the squad position change list. SetChangeInfo fills the slot with a player from the
 * user's team, looked up by serial. OnClick passes that player's serial and this slot to the
 * SquadSelectPosition on the object named "SelectPosition", if one exists.
 */
using UnityEngine;

public class SquadChangePosition : MonoBehaviour {
	
	public PlayerInfo pInfo = null;
	public UILabel	labelPlayerName;
	public UILabel	labelPosName;
        
	public UISprite spriteBackground;
	public UIImageButton imgButton;
	public SquadSelectPosition selectPosition = null;
	
	public bool isFRSlot = false;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public virtual void OnClick()
	{

		if(pInfo == null) {
			Debug.Log("PLAYER INFO IS NULL");
			return;
		}
		
		long playerID = pInfo.nPlayerSrl;
		// 셀렉트 포지션 사용 가능..?
		if(GameObject.Find("SelectPosition") != null)
		{
			selectPosition = GameObject.Find("SelectPosition").GetComponent<SquadSelectPosition>();
			selectPosition.DestID = playerID;
			selectPosition.UpdatePosition(gameObject);
		}
	}
	
	public void SetChangeInfo(long nSrl)
    {
        pInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nSrl);

        // Position values under 24 use the length-checked formation name; 24 and above show only
        // the last name.
        if ((int)pInfo.Position < 24)
        {
            labelPlayerName.text = UtilObject.UniqueInstance.CheckFormationNameLength(pInfo);			
        }
        else if ((int)pInfo.Position >= 24)
        {
            labelPlayerName.text = pInfo.caConstAttr.sLastName;
        }
    }
} // end class SquadChangePosition
