/*
 * Draws the team's facility map: the stadium plus six sub-facilities. For each one, UpdateUI picks
 * the last entry of the team's facility list and derives the tier to display. An upgrade still in
 * progress counts as the previous tier. UpdateUI then sends a tooltip string, rebuilds the texture
 * and loads a matching mesh collider. Awake runs UpdateUI, and strStadiumName keeps the chosen
 * stadium sprite for the change popup. The mouse wheel zooms by scaling this transform in x and y,
 * and FixedUpdate holds that scale between 1 and 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class Facility_ViewStructContoller : MonoBehaviour
{
	public UITexture spriteStadium;
	public UITexture spriteBusiness;
	public UITexture spriteTraining;
	public UITexture spriteMedia;
	public UITexture spriteFitness;
	public UITexture spriteCar;
	public UITexture spriteYouth;

	/// <summary>
	/// These sprite names are used when a facility is absent or its displayed tier is 0.
	/// SetCollider also builds its resource path from them.
	/// </summary>
	string strZeroStadium = "stadium_tier_00";
	string strZeroBusiness = "business center_tier_00";
	string strZeroTraining = "training camp_tier_00";
	string strZeroMedia = "media center_tier_00";
	string strZeroFitness = "fitness center_tier_00";
	string strZeroCar = "car park_tier_00";
	string strZeroYouth = "youth academy_tier_00";

	public MeshCollider colliderStadium;
	public MeshCollider colliderBusiness;
	public MeshCollider colliderTraining;
	public MeshCollider colliderMedia;
	public MeshCollider colliderFitness;
	public MeshCollider colliderCar;
	public MeshCollider colliderYouth;
	/// <summary>
	/// Holds the stadium sprite name from the last UpdateUI; Facility_ChangePopupPanel reads it to
	/// build its own stadium texture.
	/// </summary>
	public string strStadiumName;

	// 줌인 기능.
	public UIPanel panelMain;
	public UIDraggablePanel draggablePanel;

	void Start()
	{
		// An FFUIDragPanelContents must sit on the same object; without one, GetComponent returns
		// null and these assignments throw.
		FFUIDragPanelContents dragContentsData = GetComponent<FFUIDragPanelContents>();
		dragContentsData.bBlockScroll = true;
		dragContentsData.bFacilityDrag = true;
	}
	
	void FixedUpdate()
	{
		// Clamps the zoom after scrolling overshoots. For example, a scale of 2.3 snaps to 2 and
		// the panel is refreshed. A scale of 0.8 snaps to 1, and the draggable panel's position is
		// also reset. Only x is tested, and z is never changed.
		if (transform.localScale.x > 2f)
		{
			Vector3 scale = transform.localScale;
			scale.x = 2f;
			scale.y = 2f;
			transform.localScale = scale;

			panelMain.Refresh();
		}
		else if (transform.localScale.x < 1f)
		{
			Vector3 scale = transform.localScale;
			scale.x = 1f;
			scale.y = 1f;
			transform.localScale = scale;

			panelMain.Refresh();
			draggablePanel.ResetPosition();
		}
	}
	
	void OnScroll(float wheel)
	{
		// Each wheel unit changes the x and y scale by 2, so wheel 0.1 at scale 1.0 gives 1.2. A
		// step that passes a limit is clamped by the next scroll or by FixedUpdate.
		Vector3 scale = transform.localScale;
		if (wheel > 0)
		{
			// When the scale is already above 2 it snaps back to 2 and stops. At exactly 2,
			// further zoom-in is ignored.
			if (transform.localScale.x > 2f)
			{
				scale.x = 2f;
				scale.y = 2f;
				transform.localScale = scale;
				
				// 패널 Refresh로 컬링을 시킨다.
				panelMain.Refresh();
				return;
			}
			else if (transform.localScale.x == 2f)
			{
				return;
			}
			
			scale.x += wheel * 2;
			scale.y += wheel * 2;
			transform.localScale = scale;
			
			// Pulls the content back inside the panel bounds after the scale change.
			draggablePanel.RestrictWithinBounds(true);		
		}

		if (wheel < 0)
		{
			// Mirror of the zoom-in case: below 1 it snaps to 1, and at exactly 1 further zoom-out
			// is ignored.
			if (transform.localScale.x < 1f)
			{
				scale.x = 1f;
				scale.y = 1f;
				transform.localScale = scale;
				
				// 패널 Refresh로 컬링을 시킨다.
				panelMain.Refresh();
				return;
			}
			else if (transform.localScale.x == 1f)
			{
				return;
			}
			// wheel is negative here, so subtracting wheel * -2 lowers the scale by twice its
			// size. For example, wheel -0.1 at scale 1.5 gives 1.3.
			scale.x -= wheel * -2;
			scale.y -= wheel * -2;
			transform.localScale = scale;
			
			draggablePanel.RestrictWithinBounds(true);		
		}
	}

	void Awake()
	{
		// The map is built in Awake, so the textures and strStadiumName are set before this
		// component's Start.
		UpdateUI ();
	}

	void SetStadiumPhoto (Texture _photo)
	{
		// Re-shows the texture that UpdateUI hid and assigns the given texture. The other
		// Set...Photo methods do the same for their own facility.
		spriteStadium.gameObject.SetActive (true);
		spriteStadium.mainTexture = _photo;
	}

	void SetBusinessPhoto (Texture _photo)
	{
		spriteBusiness.gameObject.SetActive (true);
		spriteBusiness.mainTexture = _photo;
	}

	void SetTrainingPhoto (Texture _photo)
	{
		spriteTraining.gameObject.SetActive (true);
		spriteTraining.mainTexture = _photo;
	}

	void SetMediaPhoto (Texture _photo)
	{
		spriteMedia.gameObject.SetActive (true);
		spriteMedia.mainTexture = _photo;
	}

	void SetFitnessPhoto (Texture _photo)
	{
		spriteFitness.gameObject.SetActive (true);
		spriteFitness.mainTexture = _photo;
	}

	void SetCarPhoto (Texture _photo)
	{
		spriteCar.gameObject.SetActive (true);
		spriteCar.mainTexture = _photo;
	}

	void SetYouthPhoto (Texture _photo)
	{
		spriteYouth.gameObject.SetActive (true);
		spriteYouth.mainTexture = _photo;
	}

	void SetCollider (string strName, string strTarget)
	{
		// Loads "Collider/<strName>_collider" from Resources and assigns a copy to the collider
		// that strTarget chooses. A missing resource, an asset that is not a Mesh, or an unknown
		// target leaves every collider unchanged.
		Object loadedMesh = Resources.Load("Collider/" + strName + "_collider");
		if (null == loadedMesh)
		{
			return;
		}

		Mesh createMesh = Instantiate (loadedMesh) as Mesh;

		if (null == createMesh)
		{
			return;
		}

		// These target strings must match the ones UpdateUI passes, or the mesh is created but
		// never assigned.
		if (strTarget == "stadium")
		{
			colliderStadium.sharedMesh = createMesh;
			colliderStadium.sharedMesh.RecalculateBounds();
		}
		else if (strTarget == "business")
		{
			colliderBusiness.sharedMesh = createMesh;
			colliderBusiness.sharedMesh.RecalculateBounds();
		}
		else if (strTarget == "car")
		{
			colliderCar.sharedMesh = createMesh;
			colliderCar.sharedMesh.RecalculateBounds();
		}
		else if (strTarget == "fitness")
		{
			colliderFitness.sharedMesh = createMesh;
			colliderFitness.sharedMesh.RecalculateBounds();
		}
		else if (strTarget == "media")
		{
			colliderMedia.sharedMesh = createMesh;
			colliderMedia.sharedMesh.RecalculateBounds();
		}
		else if (strTarget == "training")
		{
			colliderTraining.sharedMesh = createMesh;
			colliderTraining.sharedMesh.RecalculateBounds();
		}
		else if (strTarget == "youth")
		{
			colliderYouth.sharedMesh = createMesh;
			colliderYouth.sharedMesh.RecalculateBounds();
		}
	}

	public void UpdateUI ()
	{
		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		CFacility stadiumInfo = null;
		CFacility businessInfo = null;
		CFacility trainingInfo = null;
		CFacility mediaInfo = null;
		CFacility fitnessInfo = null;
		CFacility carInfo = null;
		CFacility youthInfo = null;

		// Slots are indexed by FACILITY_SUB_TYPE. Slot 0 holds a placeholder, and the other slots
		// start null. A slot stays null when the team has no entry of that type, which leads to
		// the tier-00 sprite.
		CFacility[] subFacility = { new CFacility(), trainingInfo, fitnessInfo, youthInfo, carInfo, mediaInfo, businessInfo };

		// Stadium.
		if (pTeamInfo.m_mFacilityStadiumList[1].Count > 0)
		{
			// Keeps the last entry enumerated from index 1 of the stadium list. With three
			// entries, i reaches 2 on the third entry and that value is used.
			int i = 0;
			foreach(KeyValuePair<int, CFacility> pairValue in pTeamInfo.m_mFacilityStadiumList[1])
			{
				if (i == pTeamInfo.m_mFacilityStadiumList[1].Count - 1)
				{
					stadiumInfo = pairValue.Value;
					break;
				}
				i++;
			}
		}

		// SubFacility.
		for (int l = 1; l < (int)Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_MAX; ++l)
		{
			// Same last-entry pick for each sub type. A SortedDictionary enumerates in ascending
			// key order, so this is the entry with the highest key.
			SortedDictionary<int, CFacility> sortCFacility = pTeamInfo.m_mFacilitySubList[l];
			if (sortCFacility.Count > 0)
			{
				int j = 0;
				foreach(KeyValuePair<int, CFacility> pairValue in sortCFacility)
				{
					if (j == sortCFacility.Count - 1)
					{
						subFacility[l] = pairValue.Value;
						break;
					}
					j++;
				}
			}
		}

		string strValue = "Statium Level : ";
		string strSpriteName = string.Empty;
		if (stadiumInfo == null)
		{
			strSpriteName = strZeroStadium;
			strValue += "0";
		}
		else
		{
			TFFacility pFacilityInfo = stadiumInfo.m_pData;
			byte btemp = pFacilityInfo.bFacilityLevel;
			// While an upgrade is running, the shown tier is one below the stored level. When the
			// stored level is above 1, the data row is also swapped for the one with nID - 1. For
			// example, level 3 upgrading gives btemp 2, and the sprite and level text come from
			// the nID - 1 row. Level 1 upgrading gives btemp 0, which shows the tier-00 sprite and
			// "0".
			if (stadiumInfo.m_nUpgradRemainTime > 0 )
			{
				btemp--;
				if (pFacilityInfo.bFacilityLevel > 1)
				{
					pFacilityInfo = Singleton<TFPermanentData>.UniqueInstance.GetFacilityStadiumInfo(pFacilityInfo.nID - 1);
				}
			}
			if (btemp == 0)
			{
				strSpriteName = strZeroStadium;
				strValue += "0";
			}
			else
			{
				strSpriteName = pFacilityInfo.sSprite;
				strValue += pFacilityInfo.bFacilityLevel + string.Empty;
			}
		}
		// The tooltip text goes by SendMessage with DontRequireReceiver, so a texture without a
		// SetTooltipColumnData handler is skipped silently.
		spriteStadium.SendMessage("SetTooltipColumnData", strValue, SendMessageOptions.DontRequireReceiver);
		// Hidden before Build, like every facility texture here; SetStadiumPhoto turns it back on.
		spriteStadium.gameObject.SetActive(false);
		// The stadium uses FacilityStadiumUi, while every sub-facility below uses FacilitySubUi.
		FacilityStadiumUi.Build (spriteStadium,strSpriteName , null);
		// The collider mesh is looked up by the same sprite name, so tier-00 sprites need matching
		// collider resources too.
		SetCollider (strSpriteName, "stadium");
		strStadiumName = strSpriteName;

		strValue = "Business Center Level : ";
		// Business Center.
		businessInfo = subFacility[(int)Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_BUSINESS_CENTER];
		if (businessInfo == null)
		{
			strSpriteName = strZeroBusiness;
			strValue += "0";
		}
		else
		{
			TFFacility pFacilityInfo = businessInfo.m_pData;
			byte btemp = pFacilityInfo.bFacilityLevel;
			if (businessInfo.m_nUpgradRemainTime > 0 )
			{
				btemp--;
				if (pFacilityInfo.bFacilityLevel > 1)
				{
					pFacilityInfo = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo (pFacilityInfo.nID - 1);
				}
			}
			if (btemp == 0)
			{
				strSpriteName = strZeroBusiness;
				strValue += "0";
			}
			else
			{
				strSpriteName = pFacilityInfo.sSprite;
				strValue += pFacilityInfo.bFacilityLevel + string.Empty;
			}
		}
		spriteBusiness.SendMessage("SetTooltipColumnData", strValue, SendMessageOptions.DontRequireReceiver);
		spriteBusiness.gameObject.SetActive(false);
		FacilitySubUi.Build (spriteBusiness, strSpriteName , null);
		SetCollider (strSpriteName, "business");

		strValue = "Training Camp Level : ";
		// Same derivation as the business center, read from the training camp slot.
		trainingInfo = subFacility[(int)Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_TRAINING_CAMP];
		if (trainingInfo == null)
		{
			strSpriteName = strZeroTraining;
			strValue += "0";
		}
		else
		{
			TFFacility pFacilityInfo = trainingInfo.m_pData;
			byte btemp = pFacilityInfo.bFacilityLevel;
			if (trainingInfo.m_nUpgradRemainTime > 0 )
			{
				btemp--;
				if (pFacilityInfo.bFacilityLevel > 1)
				{
					pFacilityInfo = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo (pFacilityInfo.nID - 1);
				}
			}
			if (btemp == 0)
			{
				strSpriteName = strZeroTraining;
				strValue += "0";
			}
			else
			{
				strSpriteName = pFacilityInfo.sSprite;
				strValue += pFacilityInfo.bFacilityLevel + string.Empty;
			}
		}
		spriteTraining.SendMessage("SetTooltipColumnData", strValue, SendMessageOptions.DontRequireReceiver);
		spriteTraining.gameObject.SetActive(false);
		FacilitySubUi.Build (spriteTraining, strSpriteName , null);
		SetCollider (strSpriteName, "training");

		strValue = "Media Center Level : ";
		mediaInfo = subFacility[(int)Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_MEDIA_CENTER];
		if (mediaInfo == null)
		{
			strSpriteName = strZeroMedia;
			strValue += "0";
		}
		else
		{
			TFFacility pFacilityInfo = mediaInfo.m_pData;
			byte btemp = pFacilityInfo.bFacilityLevel;
			if (mediaInfo.m_nUpgradRemainTime > 0 )
			{
				btemp--;
				if (pFacilityInfo.bFacilityLevel > 1)
				{
					pFacilityInfo = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo (pFacilityInfo.nID - 1);
				}
			}
			if (btemp == 0)
			{
				strSpriteName = strZeroMedia;
				strValue += "0";
			}
			else
			{
				strSpriteName = pFacilityInfo.sSprite;
				strValue += pFacilityInfo.bFacilityLevel + string.Empty;
			}
		}
		spriteMedia.SendMessage("SetTooltipColumnData", strValue, SendMessageOptions.DontRequireReceiver);
		spriteMedia.gameObject.SetActive(false);
		FacilitySubUi.Build (spriteMedia, strSpriteName , null);
		SetCollider (strSpriteName, "media");

		strValue = "Fitness Center Level : ";
		fitnessInfo = subFacility[(int)Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER];
		if (fitnessInfo == null)
		{
			strSpriteName = strZeroFitness;
			strValue += "0";
		}
		else
		{
			TFFacility pFacilityInfo = fitnessInfo.m_pData;
			byte btemp = pFacilityInfo.bFacilityLevel;
			if (fitnessInfo.m_nUpgradRemainTime > 0 )
			{
				btemp--;
				if (pFacilityInfo.bFacilityLevel > 1)
				{
					pFacilityInfo = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo (pFacilityInfo.nID - 1);
				}
			}
			if (btemp == 0)
			{
				strSpriteName = strZeroFitness;
				strValue += "0";
			}
			else
			{
				strSpriteName = pFacilityInfo.sSprite;
				strValue += pFacilityInfo.bFacilityLevel + string.Empty;
			}
		}
		spriteFitness.SendMessage("SetTooltipColumnData", strValue, SendMessageOptions.DontRequireReceiver);
		spriteFitness.gameObject.SetActive(false);
		FacilitySubUi.Build (spriteFitness, strSpriteName , null);
		SetCollider (strSpriteName, "fitness");

		strValue = "Car Park Level : ";
		carInfo = subFacility[(int)Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_CAR_PARK];
		if (carInfo == null)
		{
			strSpriteName = strZeroCar;
			strValue += "0";
		}
		else
		{
			TFFacility pFacilityInfo = carInfo.m_pData;
			byte btemp = pFacilityInfo.bFacilityLevel;
			if (carInfo.m_nUpgradRemainTime > 0 )
			{
				btemp--;
				if (pFacilityInfo.bFacilityLevel > 1)
				{
					pFacilityInfo = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo (pFacilityInfo.nID - 1);
				}
			}
			if (btemp == 0)
			{
				strSpriteName = strZeroCar;
				strValue += "0";
			}
			else
			{
				strSpriteName = pFacilityInfo.sSprite;
				strValue += pFacilityInfo.bFacilityLevel + string.Empty;
			}
		}
		spriteCar.SendMessage("SetTooltipColumnData", strValue, SendMessageOptions.DontRequireReceiver);
		spriteCar.gameObject.SetActive(false);
		FacilitySubUi.Build (spriteCar, strSpriteName , null);
		SetCollider (strSpriteName, "car");

		strValue = "Youth Academy Level : ";
		youthInfo = subFacility[(int)Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_YOUTH_ACADEMY];
		if (youthInfo == null)
		{
			strSpriteName = strZeroYouth;
			strValue += "0";
		}
		else
		{
			TFFacility pFacilityInfo = youthInfo.m_pData;
			byte btemp = pFacilityInfo.bFacilityLevel;
			if (youthInfo.m_nUpgradRemainTime > 0 )
			{
				btemp--;
				if (pFacilityInfo.bFacilityLevel > 1)
				{
					pFacilityInfo = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo (pFacilityInfo.nID - 1);
				}
			}
			if (btemp == 0)
			{
				strSpriteName = strZeroYouth;
				strValue += "0";
			}
			else
			{
				strSpriteName = pFacilityInfo.sSprite;
				strValue += pFacilityInfo.bFacilityLevel + string.Empty;
			}
		}
		spriteYouth.SendMessage("SetTooltipColumnData", strValue, SendMessageOptions.DontRequireReceiver);
		spriteYouth.gameObject.SetActive(false);
		FacilitySubUi.Build (spriteYouth, strSpriteName , null);
		// The last map element; strSpriteName now holds the youth sprite, while strStadiumName
		// kept the stadium one.
		SetCollider (strSpriteName, "youth");
	}
}
