/*
 * One entry in the stage-select list. It shows a name, a state icon and a progress marker. A click
 * stores the entry's ID in PveInfo and then either moves the grid down a level or loads the team
 * scene. Hover is mirrored onto the matching map flag through the constructor's mapGameObject.
 * ClearState sets the look for a given state and, for a cleared continent whose stage at the
 * max-stage index equals the furthest cleared stage, reveals the all-star button.
 */
using UnityEngine;

public class StageSelectItem : MonoBehaviour 
{
	public UILabel		labelName;
	public UISprite		spriteState;
	public UIButton		buttonAllStar;
	
	/// <summary>
	/// A continent, country or city ID depending on the level; set by InstStageSelectItem.
	/// </summary>
	public int ItemID { get; set; }
	private bool bHover { get; set; }

	private GameObject 	mouseOver;
	private GameObject 	progress;
	private StageSelectGrid	ListGrid;

	public SelectParentConstructor selParentConstructor;

	public TOURSTATE tourState;
	
	// Use this for initialization
	void Start () 
	{		
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
	
	void Awake()
	{
		mouseOver 	= transform.Find("Over").gameObject;
		progress		= transform.Find("Progress").gameObject;
		// Holds the StageSelectGrid found in the scene, which OnClick asks to rebuild.
		ListGrid 		= (StageSelectGrid)GameObject.FindObjectOfType(typeof(StageSelectGrid));
	}
	
	 public void OnClick()
    {
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
		
		// Locked entries ignore clicks.
		if (tourState == TOURSTATE.STATE_LOCK)
		{
			return;
		}
		
		switch(pveInfo.State)
		{
		case StateStageSelect.STATE_CITYSELECT:
			pveInfo.SelectedCityId = ItemID;
			
			Util.LoadLevel("PVETeamManage");
			break;
		case StateStageSelect.STATE_CONTINENTSELECT:
			pveInfo.SelectedContientId = ItemID;
			// Advancing the state and rebuilding replaces the whole list, including this entry.
			pveInfo.TransitionNextState();
			ListGrid.RefreshList();
			break;
		case StateStageSelect.STATE_COUNTRYSELECT:
			pveInfo.SelectedCountryId = ItemID;
			pveInfo.TransitionNextState();
			ListGrid.RefreshList();
			break;
		 }
    }

	public void OnHover(bool isOver)
	{
		// When the component is disabled, an enter event is handled as a leave.
		if (enabled && isOver)
		{
			mouseOver.gameObject.SetActive(true);
			bHover = true;
			
			// If no flag is stored under this ID, only the entry's own overlay changes.
			if(selParentConstructor.mapGameObject.ContainsKey(ItemID))
			{
				TourEventListener tourEvent = selParentConstructor.mapGameObject[ItemID].GetComponent<TourEventListener>();
				tourEvent.onMyHover(isOver);
			}
		}
		else
		{
			mouseOver.gameObject.SetActive(false);
			bHover = false;
			
			if(selParentConstructor.mapGameObject.ContainsKey(ItemID))
			{
				TourEventListener tourEvent = selParentConstructor.mapGameObject[ItemID].GetComponent<TourEventListener>();
				tourEvent.onMyHover(isOver);
			}
		}
	}
	
	public void SetName(string sName)
	{
		GameObject go 	= transform.Find("Label_Name").gameObject;
		UILabel uiLabel = go.GetComponent<UILabel>();
		
		uiLabel.text = sName;
	}
	
	/// <summary>
	/// Toggles only the overlay and does not forward to the flag, unlike OnHover.
	/// </summary>
	public void onMyHover(bool bOver)
	{
		if(bOver)
		{
			mouseOver.SetActive(true);
		}
		else
		{
			mouseOver.SetActive(false);
		}
	}
	
	public void ClearState(TOURSTATE tourState)
	{
		switch(tourState)
		{
			case TOURSTATE.STATE_NOW:
				labelName.color 	= new Color(1, 1, 0, 1);
				spriteState.gameObject.SetActive(false);

				if(progress)
				{
					progress.SetActive(true);
				}

			break;
			case TOURSTATE.STATE_LOCK:
				labelName.color 	= new Color(180 / 255f, 180 / 255f, 180 / 255f, 1);
				spriteState.gameObject.SetActive(true);
				spriteState.spriteName = "i_lock";

				if(progress)
				{
					progress.SetActive(false);
				}

			break;
			// NEXTPOSSIBLE leaves the state icon as it was.
			case TOURSTATE.STATE_NEXTPOSSIBLE:
				labelName.color 	= new Color(3 / 255f, 152 / 255f, 1 / 255f, 1);

				if(progress)
				{
					progress.SetActive(false);
				}

			break;
			case TOURSTATE.STATE_CLEAR:
				labelName.color 	= new Color(3 / 255f, 152 / 255f, 1 / 255f, 1);
				spriteState.gameObject.SetActive(true);

				if(progress)
				{
					progress.SetActive(false);
				}

				spriteState.spriteName = "i_check";

				PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
				if(pveInfo.State == StateStageSelect.STATE_CONTINENTSELECT)
				{
					// TryGetValue leaves 0 when the continent has no entry, and 0 is treated as
					// nothing cleared.
					int nMaxStage = 0;
					pveInfo.dictClearTourMap.TryGetValue(ItemID, out nMaxStage);
					
					if(nMaxStage != 0)
					{
						// The stage at the continent's max-stage index is compared with the
						// furthest cleared stage; when the two match, the all-star button appears,
						// tagged with this continent's ID.
						int nListCnt = pveInfo.nContinentMaxStage[ItemID-1];
						if (pveInfo.aStageList[ItemID-1][nListCnt] == nMaxStage)
						{
							buttonAllStar.gameObject.SetActive(true);
							buttonAllStar.gameObject.GetComponent<TourAllStarButton>().nID = ItemID;
						}
					}
				}
			break;
		}
		
		// Runs for every state, after any sprite change above.
		spriteState.MakePixelPerfect();
	}
}
