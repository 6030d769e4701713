/*
 * Keeps the formation selection slider in step with the current formation. The selected formation
 * is shown in its own setter, and the grid below lists every other formation from the permanent
 * data. Reset rebuilds the grid from scratch. Its flag decides whether a short white flash marks
 * the change. Awake passes true to skip the flash, and the cancel button passes false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FormationListController : MonoBehaviour {

  public F1GridHelper FormationListGrid;
  public UIDraggablePanel FormationListDraggablePanel;
  public UIPanel FormationListSliderPanel;
  public SquadFormationDataSetter SelectedFormation;

	[SerializeField] private GameObject objectWhite;

	private int TotalPlayersCount { get; set; }
	
	void Awake() 
	{		
		Reset(true);
	}
	
	/// <summary>
	/// Any exception is logged and swallowed. A failure part way through leaves the grid holding
	/// only the formations added so far.
	/// </summary>
	public void Reset(bool fAwake = false)
	{
		try {
			FormationListGrid.RemoveChild();
			SetMyFormation(fAwake);
			
			// The current formation ID is read after SetMyFormation, so both use the same current
			// slot.
			byte nCurFormationNum = Singleton<UserManager>.UniqueInstance.UserInfo.nCurrentFormationNum;
			int nFormationID = Singleton<UserManager>.UniqueInstance.TeamInfo.m_aFormation[nCurFormationNum].m_nFormationID;
			
			int fCount = 0;
			Dictionary<int, TFFormation> formationMap = Singleton<TFPermanentData>.UniqueInstance.GetFormationMap();
		    foreach (KeyValuePair<int, TFFormation> iter in formationMap)
		    {
		        if (nFormationID == iter.Key)
					// Except Current Formation Number
		        	continue;
				
		        // fCount counts only the formations that are added, so skipping the current one
		        // leaves no gap in the names.
		        AddFormation(fCount++, iter.Value);
		    }
		    
			// Counted after RemoveChild and the adds, so this is the number of listed formations,
			// excluding the current one.
			TotalPlayersCount = FormationListGrid.transform.childCount;
			
			FormationListGrid.Reposition();
						
			FormationListSliderPanel.alpha = 0.9f;
			FormationListSliderPanel.alpha = 1;
		} catch (Exception e){
			Debug.Log("EXCEPTION "+ e);
		}
	}
	
	/// <summary>
	/// A coroutine stops when the object is deactivated, which can leave the white overlay showing.
	/// Hiding it here clears any flash cut off that way.
	/// </summary>
	void OnEnable()
	{		
		FormationListGrid.Reposition();
		
		if(objectWhite != null)
			objectWhite.SetActive(false);		
	}

	void SetMyFormation(bool fAwake)
	{
    	byte nCurFormationNum = Singleton<UserManager>.UniqueInstance.UserInfo.nCurrentFormationNum;
		int nFormationID = Singleton<UserManager>.UniqueInstance.TeamInfo.m_aFormation[nCurFormationNum].m_nFormationID;
		
    	TFFormation formationInfo = Singleton<TFPermanentData>.UniqueInstance.GetFormationInfo(nFormationID);

		SelectedFormation.SetData(formationInfo);
		
		// Unity cannot start a coroutine on an inactive object, hence the activeInHierarchy check.
		if (!fAwake && objectWhite != null && gameObject.activeInHierarchy) // added to handle initialization (awake) time
			StartCoroutine("FlashWhite");
	}
	
	// Flash White Effect
	IEnumerator FlashWhite()
	{
		yield return new WaitForSeconds( 0.1f );
		
		const float fTime = 0.2f;
		objectWhite.SetActive(true);
		TweenAlpha.Begin( objectWhite, 0, 0);
		TweenAlpha.Begin( objectWhite, fTime, 1);
		yield return new WaitForSeconds( fTime + 0.05f);
		TweenAlpha.Begin( objectWhite, fTime, 0);
		yield return new WaitForSeconds( fTime);
		objectWhite.SetActive(false);
	}

	void AddFormation(int nIndex, TFFormation pFormation)
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/SquadFormation_Prefab"));
		
		// Parenting keeps the world transform, so z and scale are reset to local values
		// afterwards.
		obj.transform.parent = FormationListGrid.transform;
		Vector3 computed = obj.transform.localPosition;
		obj.transform.localPosition = new Vector3(computed.x, computed.y, 0f);
		
		// Indexes are zero-padded to three digits, so index 7 gives "Formation007".
		obj.name = "Formation" + nIndex.ToString("D3");		
		SquadFormationDataSetter controller = obj.GetComponent<SquadFormationDataSetter>();
		controller.SetData(pFormation);
		
		obj.transform.localScale = new Vector3(1, 1, 1);
	}
	
}
