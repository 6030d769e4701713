/*
 * Builds one position label per formation position when the object wakes, and places each label on
 * the pitch under the shared "AlignLabel" object. Those labels are then kept hidden until a drag
 * shows them. ShowPenalty recolours every label for a given player position. This shows how well
 * that player suits each spot.
 */
using UnityEngine;

public class FormationLabelMgr : MonoBehaviour
{
	private FormationSlot[] slotS = new FormationSlot[(int)Position.MAX_FORMATION_POS];
	
	public int iSelectCol = -1;
	
	
	void Start()
	{
		Transform trTarget = this.transform.FindChild("Sprite_FormationBackground");
		if (trTarget) {
			trTarget.gameObject.SetActive(false);
		}	
	}

	/// <summary>
	/// Awake runs before Start, so all slots exist before the background is hidden.
	/// </summary>
	void Awake()
	{
		// Names are indexed by Position ordinal. The 24 entries run GK, then five each for the D,
		// DM, M and AM rows, then three ST. MAX_FORMATION_POS must therefore be at most 24.
		string[] posNames = {
			"GK",  
			"DL",  "DC",  "DC", "DC",  "DR",  
			"DML", "DMC", "DMC", "DMC", "DMR",
			"ML",  "MC",  "MC",  "MC",  "MR",  
			"AML", "AMC", "AMC", "AMC", "AMR", 
			"ST",  "ST",  "ST"};

		Debug.Log ("ARRAY CREATE");

		for (int i = 0; i < (int)Position.MAX_FORMATION_POS; ++i) {
			slotS [i] = SetFormationLabel ((Position)i, posNames[i]);
		}
		
		// The labels start invisible. DragTempitem.Switch brings this panel back to alpha 1 during
		// a drag.
		GameObject.Find("AlignLabel").GetComponent<UIPanel>().alpha = 0;
	}
	
	public FormationSlot SetFormationLabel(Position pos, string strPosName)
	{
		// Each label is a new prefab instance. Its world placement comes from
		// FormationSlot.SetPosition after it has been parented.
		GameObject goLabel = (GameObject)Instantiate(Resources.Load("Prefabs/ColliderPosition_Prefab"));
	    Transform trLabel = goLabel.transform;
	    Transform trAlign = GameObject.Find("AlignLabel").gameObject.transform;
	    
	    trLabel.parent = trAlign;
	    trLabel.localScale = Vector3.one;
	    trLabel.localPosition = Vector3.zero;
	    
		FormationSlot slot = goLabel.GetComponent<FormationSlot>();
		slot.SetPosition(pos, strPosName);

		return slot;		
	}
	
	/// <summary>
	/// Every slot must have been created by Awake first, or this loop hits a null entry.
	/// </summary>
	public void ShowPenalty(Position pos)
	{
		for (int i=0; i<slotS.Length; ++i) {
		 	slotS[i].ShowPenalty(pos);
		}
	}
}
