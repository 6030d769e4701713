/*
 * Shows the floating label that follows a dragged formation slot, and stores the dragged player's
 * positions and serial for drop targets to read. Switch shows or hides it together with the shared
 * "AlignLabel" panel by setting both alphas. Drop hides it.
 */
using UnityEngine;

public class DragTempitem : MonoBehaviour
{
	public UIPanel MyPanel;
	
	public UILabel labelName;
	public UILabel labelNum;
	public UISprite spriteBack;
	
	public UIPanel AlignLabelPanel;

	
	public Position PlayerPos;
	public Position RolePlayerPos;
	public long nPlayerSrl;

	/// <summary>
	/// The three child objects must exist under these exact names, or Awake throws. The
	/// "AlignLabel" panel is optional and is skipped when absent.
	/// </summary>
	void Awake()
	{			
		GameObject goAlignLabel = GameObject.Find("AlignLabel");
		if(goAlignLabel != null)
		{
			AlignLabelPanel = goAlignLabel.GetComponent<UIPanel>();		
		}
		MyPanel = GetComponent<UIPanel>();
		
		labelName = transform.Find("Label_tempFormationPositionName").GetComponent<UILabel>();
        labelNum = transform.Find("Label_tempFormationPositionNumber").GetComponent<UILabel>();
        spriteBack = transform.Find("Sprite_FormationPositionBackground").GetComponent<UISprite>();
	}
	
	public void Drop()
	{		
		Switch(false);
	}
	
	/// <summary>
	/// Hiding is done with alpha rather than deactivation, so the object keeps its components and
	/// colliders.
	/// </summary>
	public void Switch(bool bOn)
	{
		if(bOn == true)
		{			
			if(AlignLabelPanel != null)
			{
				AlignLabelPanel.alpha = 1;
			}
			MyPanel.alpha = 1;			
		}
		else
		{			
			if(AlignLabelPanel != null)
			{
				AlignLabelPanel.alpha = 0;
			}			
			MyPanel.alpha = 0;			
		}
		
	}
}
