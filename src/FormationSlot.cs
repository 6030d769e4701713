/*
 * Draws one position label on the formation pitch. SetPosition fixes which position it stands for
 * and moves it to that spot's field coordinates. ShowPenalty then picks a background sprite and
 * text colour from the role penalty level between a player's position and this slot.
 */
using UnityEngine;

public class FormationSlot : MonoBehaviour
{
	private Position position;
	
	[SerializeField]
	private UILabel label;
	
	[SerializeField]
	private UISprite bg;

	public void SetPosition(Position aPos, string _posName)
	{
		// The object is renamed by ordinal, so position 5 becomes "PositionLabel005".
		name = "PositionLabel" + ((int)aPos).ToString("D3");
		label.text = _posName;
		
    	this.position = aPos;
    	
    	FieldPositionData fData;
	    bool result = PlayerFieldPosition.dictSelectPosition.TryGetValue(aPos, out fData);
	    if(result == false)
	    {
	    		// A position without field data keeps the local position its caller gave it.
	    		Debug.Log(string.Format("PlayerFieldPosition.UniqueInstance.dictFieldPosition.TryGetValue,{0}",aPos));
	      	return;
	    }

        transform.localPosition = new Vector3(fData.PositionVec.x, fData.PositionVec.y, 0);
	    	
	}
	
	private struct PaneltyStyle{
		
		public string spriteName;
		public Color labelColor;
		
		public PaneltyStyle(string aSpriteName, Color32 aLabelColor)
		{
			spriteName = aSpriteName;
			labelColor = aLabelColor;
		}
	};
	
	public void ShowPenalty(Position playerPos)
	{
		// Array order matches the penalty level, from level 0 green to level 3 red. A level
		// outside 0 to 3 throws.
		PaneltyStyle[] pStyleS = new PaneltyStyle[] {
			new PaneltyStyle("Team_formation_g_c_green",
				CommonColor.rolePenaltyS[0]),
			new PaneltyStyle("Team_formation_g_c_yellow",
				CommonColor.rolePenaltyS[1]),
			new PaneltyStyle("Team_formation_g_c_orange",
				CommonColor.rolePenaltyS[2]),
			new PaneltyStyle("Team_formation_g_c_red",
				CommonColor.rolePenaltyS[3]),
		};

		 TFRolePenaltyLevel rolePenalty = Singleton<TFPermanentData>.UniqueInstance.GetRolePenaltyLevel(playerPos, position);
		
		 PaneltyStyle style = pStyleS[(int)rolePenalty];				 
			
		 bg.spriteName = style.spriteName;		
		 label.color = style.labelColor;
	}
	
}
