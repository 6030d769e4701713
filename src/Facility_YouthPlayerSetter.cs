/*
 * Fills one youth player row with name, age, flag, skill, preferred position, star grade and a
 * point cost. When the player is one of the user's two free picks, a Free button replaces Buy.
 * Both buttons open the shared Panel_BuyPopup, and a click on the row opens the player information
 * popup. Hover and selection share spriteHoverImage: "list_select" marks the selected row, and
 * hover is ignored while it is set.
 */
using UnityEngine;
using F1SimulationEngine;

public class Facility_YouthPlayerSetter : MonoBehaviour
{
	public PlayerInfo pInfo;
	public UIRole rolePreferPosition;
	public UILabel labelPlayerName;
	public UILabel labelPlayerAge;
	public GradeStar gradePS; 
	public UISprite spriteSkillIcon;
	public UILabel labelSkillValue;
	public UILabel labelPoint;
	public UISprite spriteNationalFlag;
	
	public UISprite spriteHoverImage;
	public UISprite spriteUnderImage;
	
	public GameObject objectBuyButton;
	public GameObject objectFreeButton;

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public void UpdateUI(PlayerInfo pPlayerInfo)
	{
		pInfo = pPlayerInfo;
		string sName = pInfo.caConstAttr.sLastName;
		// The last name is passed by ref and shortened in place before display.
		UtilObject.UniqueInstance.CheckNameLength (ref sName, 13, 14);
		labelPlayerName.text = sName;
			
		labelPlayerAge.text = string.Empty + pInfo.caConstAttr.Age;
		
		// The flag sprite name is the nationality number as text.
		spriteNationalFlag.spriteName = pInfo.caConstAttr.nNationality + string.Empty;
		
		if (pInfo.nSkillID != 0) {
			spriteSkillIcon.gameObject.SetActive (true);
			labelSkillValue.gameObject.SetActive (true);
			
			TFSkillLevel tfSkillLevel = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo (pInfo.nSkillID);
			spriteSkillIcon.spriteName = tfSkillLevel.sIconS;
			spriteSkillIcon.MakePixelPerfect();
			
			// The last two decimal digits of the skill ID are shown as a level; ID 1207 shows
			// "07".
			int iTemp = pInfo.nSkillID % 100;
			labelSkillValue.text = string.Format("{0:D2}", iTemp);
		} else {
			spriteSkillIcon.gameObject.SetActive(false);
			labelSkillValue.gameObject.SetActive(false);
		}

		rolePreferPosition.Set((Position)pInfo.caConstAttr.nPreferPosition1);
		gradePS.SetGrade(pInfo.caVarAttr.GetStatSum());
		
		// 비용.
		int iWeeks;
		int iPeriod;
		int iLoyalty;
		// Point cost = scout cash × 2375 + the CONTRACT_TYPE_30 price; the weeks, period and
		// loyalty outputs are unused. For example, scout cash 4 and price 1,000 give 10,500, shown
		// with thousands separators.
		long contractMoney = pInfo.GetScoutCash();

		long longSalary = pInfo.GetContractPrice (Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out iWeeks, out iPeriod, out iLoyalty);
		long longPoint = contractMoney * 2375 + longSalary;
		labelPoint.text = string.Format("{0:N0}", longPoint);

		UserInfo myUserInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		// Only the first two entries of nGetFreeYouthPlayerID are compared with this player.
		if (myUserInfo.nGetFreeYouthPlayerID[0] == pInfo.nPlayerID || myUserInfo.nGetFreeYouthPlayerID[1] == pInfo.nPlayerID)
		{
			objectBuyButton.SetActive(false);
			objectFreeButton.SetActive(true);
		}
		else
		{
			objectBuyButton.SetActive(true);
			objectFreeButton.SetActive(false);
		}
	}
	
	public void OnOpenBuyPopup()
	{
		// Throws if no active Anchor/Facility exists or it has no Panel_BuyPopup child. The popup
		// itself may be inactive, since FindChild can reach it.
		GameObject objectGO = UnityEngine.GameObject.Find ("Anchor/Facility").transform.FindChild("Panel_BuyPopup").gameObject;
		objectGO.SetActive (true);
		TradeScout_BuyPopupSetter BuyPopupSetter = objectGO.GetComponent<TradeScout_BuyPopupSetter> ();
		// The second argument is false here and true in OnOpenBuyFreePopup, which is the only
		// difference between the two.
		BuyPopupSetter.UpdateUI (pInfo, false, false);
	}
	
	public void OnOpenBuyFreePopup()
	{
		GameObject objectGO = UnityEngine.GameObject.Find ("Anchor/Facility").transform.FindChild("Panel_BuyPopup").gameObject;
		objectGO.SetActive (true);
		TradeScout_BuyPopupSetter BuyPopupSetter = objectGO.GetComponent<TradeScout_BuyPopupSetter> ();
		BuyPopupSetter.UpdateUI (pInfo, true, false);
	}
	
	void OnClick()
	{
		// The selected look is cleared before the information popup opens.
		Switch (false);
		Util.CreatePlayerInfoPopup ();
		PlayerInformationController PIC = Object.FindObjectOfType (typeof(PlayerInformationController)) as PlayerInformationController;
		if (PIC != null)
		{
			PIC.UpdateUI (pInfo, true, true, true, true);
			// objectFrom records this row on the popup.
			PIC.objectFrom = gameObject;
		}
	}

	public void Switch (bool bOn)
	{
		// On shows the "list_select" highlight. Off hides it and restores the matching hover
		// sprite, so OnHover responds again.
		spriteHoverImage.gameObject.SetActive (bOn);
		if (bOn)
		{
			spriteHoverImage.spriteName = "list_select";
		}
		else
		{
			SetHoverImage ();
		}
	}

	void SetHoverImage()
	{
		// Maps the under sprite to its _over variant; an unknown under sprite leaves the hover
		// sprite as it is.
		if (spriteUnderImage.spriteName == "list_non")
		{
			spriteHoverImage.spriteName = "list_over";
		}
		else if(spriteUnderImage.spriteName == "list_violet")
		{
			spriteHoverImage.spriteName = "list_violet_over";
		}
		else if(spriteUnderImage.spriteName == "list_yellow")
		{
			spriteHoverImage.spriteName = "list_yellow_over";
		}
		else if(spriteUnderImage.spriteName == "list_red")
		{
			spriteHoverImage.spriteName = "list_red_over";
		}
	}

	void OnHover(bool isOver)
	{
		// A selected row keeps its highlight whatever the pointer does.
		if (spriteHoverImage.spriteName == "list_select")
		{
			return;
		}

		SetHoverImage ();
		if (isOver)
		{
			spriteHoverImage.gameObject.SetActive (true);
		}
		else
		{
			spriteHoverImage.gameObject.SetActive (false);
		}
	}
}
