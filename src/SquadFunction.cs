/*
 * Formats player names for formation slots, using the occupancy of neighboring slots in the same
 * row. The slot-based methods choose between the bare surname and a shortened initial-plus-surname
 * from CheckStringSpace. After slot 0, slots form rows of five (1–5, 6–10, ...), and slot 23 also
 * counts as a row end. The ref overload of CheckNameLength does the cutting, and
 * FindFormationBackground maps a position to its background sprite name.
 */
using UnityEngine;

public class SquadFunction : MonoBehaviour
{

	public GlobalFormationObject GlobalObject;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Cuts names of nLength or more characters to nLength-1 characters plus "..."; with nLength 4,
	/// "Abcde" becomes "Abc..." and "Ab" is unchanged. nLength must be at least 1.
	/// </summary>
	public void CheckNameLength(ref string name,int nLength)
	{
		if(name.Length >= nLength)
		{
			name = name.Remove(nLength - 1);
			name = name + "...";
		}
	}
	
	/// <summary>
	/// Uses the player's Position as the slot index into the formation manager's objects. Returns
	/// null when GlobalObject is unset or the index is 24 or more; slot 0 always gets the bare
	/// surname.
	/// </summary>
	public string CheckNameLength(GameObject goCheck)
	{
		if(GlobalObject == null)
		{
			return null;	
		}
		
		SquadFormationMgr SFM = GlobalObject.AlignFormation.GetComponent<SquadFormationMgr>();
		SquadFormationInfo SFI = goCheck.GetComponent<SquadFormationInfo>();
		
		string firstName = SFI.playerInfo.caConstAttr.sFirstName;
		string surName = SFI.playerInfo.caConstAttr.sLastName;
		
		int index = (int)SFI.playerInfo.Position;
		if(index >= 24)
		{
			Debug.Log("INDEX IS OVER");
			return null;
		}
		
		if(index == 0)
		{
			return surName;
		}
		else if(index % 5 == 1)
		{
			if(SFM.FormationObject[index + 1].GetComponent<SquadFormationInfo>().playerInfo == null)
			{
				if(surName.Length >= 7)
				{
				    return CheckStringSpace(firstName,surName);
				}
				else
				{
					return surName;
				}
			}
			else
			{
				return CheckStringSpace(firstName,surName);	
			}
		}
		else if(index % 5 == 0 || index == 23)
		{
			if(SFM.FormationObject[index - 1].GetComponent<SquadFormationInfo>().playerInfo == null)
			{
				if(surName.Length >= 7)
				{
				    return CheckStringSpace(firstName,surName);
				}
				else
				{
					return surName;
				}
			}
			else
			{
				return CheckStringSpace(firstName,surName);	
			}   
		}
		else
		{
			if(SFM.FormationObject[index - 1].GetComponent<SquadFormationInfo>().playerInfo == null
			  && SFM.FormationObject[index + 1].GetComponent<SquadFormationInfo>().playerInfo == null)
			{
				return surName;
			}
			else
			{
				return CheckStringSpace(firstName,surName);	
			}
		}
	}
	
	/// <summary>
	/// Applies the same row rule to autosub slots, keyed by the info's iSlot. Here an empty
	/// neighbor always gives the full surname, with no length test. Returns null when GlobalObject
	/// is unset or the slot has no player.
	/// </summary>
	public string AutosubCheckNameLength(GameObject goCheck)
	{
		if(GlobalObject == null)
		{
			return null;	
		}
		
		SquadAutosubController pController = GlobalObject.AutosubController.GetComponent<SquadAutosubController>();
		SquadAutosetInfo pInfo = goCheck.GetComponent<SquadAutosetInfo>();
		
		if(pInfo.playerInfo == null)
		{
			return null;	
		}
		
		string firstName = pInfo.playerInfo.caConstAttr.sFirstName;
		string surName = pInfo.playerInfo.caConstAttr.sLastName;
		
		int iSlot = pInfo.iSlot;
		Debug.Log(iSlot);
		if(iSlot == 0)
		{
			return surName;
		}
		else if(iSlot % 5 == 1)
		{
			if(pController.FormationObject[iSlot + 1].GetComponent<SquadAutosetInfo>().playerInfo == null)
			{
				return surName;
			}
			else
			{
				return CheckStringSpace(firstName,surName);	
			}
		}
		else if(iSlot % 5 == 0 || iSlot == 23)
		{
			if(pController.FormationObject[iSlot - 1].GetComponent<SquadAutosetInfo>().playerInfo == null)
			{
				return surName;
			}
			else
			{
				return CheckStringSpace(firstName,surName);	
			}   
		}
		else
		{
			if(pController.FormationObject[iSlot - 1].GetComponent<SquadAutosetInfo>().playerInfo == null
			  && pController.FormationObject[iSlot + 1].GetComponent<SquadAutosetInfo>().playerInfo == null)
			{
				return surName;
			}
			else
			{
				return CheckStringSpace(firstName,surName);	
			}
		}
	}
	
	/// <summary>
	/// A surname under 6 characters, or a null first name, comes back unchanged. Otherwise the
	/// surname is cut to 3 characters plus "..." and prefixed with the first initial and a dot,
	/// e.g. "Xyz" with "Abcdefg" gives "X.Abc...". An empty first name gives just "Abc...".
	/// </summary>
	public string CheckStringSpace(string strFirstName, string strSurName)
	{
		if(strSurName.Length >= 6) 
		{
			string strName = null;
			if(strFirstName != null)
			{
			    string iIsNull = string.Empty;
			    int iResult = -2;
			    iResult = strFirstName.CompareTo(iIsNull);
			    if(iResult == 0)
			    {
			    	CheckNameLength(ref strSurName,4);
			        return strSurName;
			    }
			    else
			    {
			        strName = strFirstName[0] + ".";
			        CheckNameLength(ref strSurName,4);
			        strName += strSurName;
			        return strName;
			    }
			}
		}
		return strSurName;
	}
	/// <summary>
	/// Writes a position's background sprite name into background. RES and the substitute positions
	/// get their own sprites. Field roles use the same color groups as
	/// SquadFormationMgr.AddPosition, but RES differs: it is green there. Unlisted values fall back
	/// to blue.
	/// </summary>
	public void FindFormationBackground(Position nPos,ref string background)
	{
		switch(nPos)
		{
			case Position.RES:
				background = "main page_formation_res";	
			    break;
			case Position.SUB1: 
			case Position.SUB2:
			case Position.SUB3:
			case Position.SUB4:
			case Position.SUB5:
			case Position.SUB6:
			case Position.SUB7:
				background = "main page_formation_s";	
			    break;
			//Green
			case Position.LB:
			case Position.LCB:
			case Position.CB:
			case Position.RCB:
			case Position.RB:
				background = "main page_formation_green";
				break;
			//Blue
			case Position.LDM:
			case Position.LCDM:
			case Position.CDM:
			case Position.RCDM:
			case Position.RDM:
			case Position.LM:
			case Position.LCM:
			case Position.CM:
			case Position.RCM:
			case Position.RM:
			case Position.LAM:
			case Position.LCAM:
			case Position.CAM:
			case Position.RCAM:
			case Position.RAM:
				background = "main page_formation_blue";
				break;
			//Red
			case Position.LS:
			case Position.ST:
			case Position.RS:
				background = "main page_formation_red";
				break;
			//Yellow
			case Position.GK:
				background = "main page_formation_yellow";
				break;
			default:
				background = "main page_formation_blue";
				break;
		}			
	}
}
