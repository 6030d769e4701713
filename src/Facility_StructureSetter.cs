/*
 * Drives one facility's info popup: UpdateUI stores the CFacility in pInfo and fills the name,
 * photo, tooltip and effect lines, and SetCompleteState then switches the popup into its complete,
 * current, under-construction or next-level layout. While under construction, Update redraws a
 * progress slider and the remaining days every frame from pInfo.m_nUpgradRemainTime. The build and
 * speed-up buttons run a funds check and a cost confirmation before sending an upgrade or
 * time-reduction packet. An upgrade is refused while another facility of the same category is
 * still being built; the player is then sent to that facility instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class Facility_StructureSetter : MonoBehaviour {
	public CFacility pInfo;
	public UISprite spriteBackground;
	public UILabel labelTopPosition;
	public UITexture texturePhoto;
	public UILabel labelFacilityName;
	public UILabel labelExplane;
	public GameObject objectFunction1;
	public UILabel labelFunction;
	public GameObject objectFunction2;
	public UILabel labelFunction2;
	public UILabel labelFinishState;
	public UILabel labelConstructionCondition;
	public UILabel labelConstructionConditionLevel;
	public UILabel labelRemainingStatic;
	public UILabel labelRemainingDay;
	public UIImageButton buttonBuild;
	public UIImageButton buttonSpeedUp;
	public UISlider sliderCool;
	public GameObject objectUnderConstruction;
	public UISprite spriteSpecialEffectIcon;

	/// <summary>
	/// Full construction time in seconds, set only by the COOLDOWN state; zero keeps Update from
	/// drawing progress, and UpdateUI resets it to zero.
	/// </summary>
	float fOriginTime = 0;
	/// <summary>
	/// The category of the facility found still under construction by StartSendProcess, read by
	/// OnSendChangeCooltimeFacility; at most one of this and eCurrentSubClicked is left non-NONE.
	/// </summary>
	Constant.FACILITY_STADIUM_TYPE eCurrentStadiumClicked = Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_NONE;
	Constant.FACILITY_SUB_TYPE eCurrentSubClicked = Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_NONE;
	
	void Start () {
	
	}
	
	void Update () {
		if(gameObject.activeSelf == false)
			return;

		// Zero also guards the division below, so the slider only moves after SetCompleteState has
		// entered COOLDOWN.
		if(fOriginTime == 0)
			return;

		if(pInfo.m_nUpgradRemainTime <= 0)
			return;

		float fRemainingTime = pInfo.m_nUpgradRemainTime;
		// Elapsed fraction of the build, e.g. origin 86400 and remaining 21600 give
		// (86400-21600)/86400 = 0.75.
		float fPercent = (float)(fOriginTime - fRemainingTime) / (float)fOriginTime;
		sliderCool.sliderValue = fPercent;

		// h counts whole days and m, s, ss hold the leftover hours, minutes and seconds, all
		// stored in bytes.
		byte h = (byte)(fRemainingTime/3600/24);
		byte m = (byte)((fRemainingTime%(3600*24))/3600);
		byte s = (byte)((fRemainingTime%(3600*24))%3600/60);
		byte ss = (byte)((fRemainingTime%(3600*24))%3600%60);
		// Any leftover rounds the day count up, e.g. 90000 s is 1 day plus 3600 s, so m is 1 and
		// the label shows 2 days.
		if(m > 0 || s > 0 || ss > 0)
			h+=1;
		labelRemainingDay.text = h+Singleton<StringTable>.UniqueInstance.GetString(170000);

		if(pInfo.m_nUpgradRemainTime <= 0f)
		   SetCompleteState(FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_COMPLETE, 0);
	}

	/// <summary>
	/// Confirm callback of the "already building" message: it tells the "Facility" object to open
	/// the facility that is still under construction. The stadium category is checked first, and no
	/// message is sent when neither category is set.
	/// </summary>
	public void OnSendChangeCooltimeFacility()
	{
		GameObject pPlayerInfo = GameObject.Find("Facility");
		if(pPlayerInfo != null)
		{
			if(eCurrentStadiumClicked != Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_NONE )
			{
				if(eCurrentStadiumClicked == Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_STADIUM)
					pPlayerInfo.SendMessage("OnStadiumClick", SendMessageOptions.DontRequireReceiver);
				else if(eCurrentStadiumClicked == Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_SEAT)
					pPlayerInfo.SendMessage("OnSeatClick", SendMessageOptions.DontRequireReceiver);
				else if(eCurrentStadiumClicked == Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_SPLINKLERS)
					pPlayerInfo.SendMessage("OnSprinklersClick", SendMessageOptions.DontRequireReceiver);
				else if(eCurrentStadiumClicked == Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_LIGHT)
					pPlayerInfo.SendMessage("OnLightClick", SendMessageOptions.DontRequireReceiver);
				else if(eCurrentStadiumClicked == Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_PLAYER_WAITING_ROOM)
					pPlayerInfo.SendMessage("OnWaitingRoomClick", SendMessageOptions.DontRequireReceiver);
				else if(eCurrentStadiumClicked == Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_VIP_SEAT)
					pPlayerInfo.SendMessage("OnVIPSeatClick", SendMessageOptions.DontRequireReceiver);
			}
			else if(eCurrentSubClicked != Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_NONE )
			{
				if(eCurrentSubClicked == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_BUSINESS_CENTER)
					pPlayerInfo.SendMessage("OnBusinessCenterClick", SendMessageOptions.DontRequireReceiver);
				else if(eCurrentSubClicked == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_TRAINING_CAMP)
					pPlayerInfo.SendMessage("OnTrainingCampClick", SendMessageOptions.DontRequireReceiver);
				else if(eCurrentSubClicked == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_MEDIA_CENTER)
					pPlayerInfo.SendMessage("OnMediaCenterClick", SendMessageOptions.DontRequireReceiver);
				else if(eCurrentSubClicked == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER)
					pPlayerInfo.SendMessage("OnFitnessCenterClick", SendMessageOptions.DontRequireReceiver);
				else if(eCurrentSubClicked == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_CAR_PARK)
					pPlayerInfo.SendMessage("OnCarParkClick", SendMessageOptions.DontRequireReceiver);
				else if(eCurrentSubClicked == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_YOUTH_ACADEMY)
					pPlayerInfo.SendMessage("OnYouthClick", SendMessageOptions.DontRequireReceiver);
			}
		}

	}

	/// <summary>
	/// Runs after the cost box is confirmed. Before sending, it scans category lists 1 to 6 of the
	/// same kind (stadium or sub). The first facility with remaining time stores its category and
	/// shows message 98000000 instead of sending, so only one build per kind runs at a time.
	/// </summary>
	public void StartSendProcess()
	{
		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		if(pInfo.m_pData.nFacilityType == Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM)
		{
			for(int i=1; i<7; i++)
			{
				SortedDictionary<int, CFacility> pData = pTeamInfo.m_mFacilityStadiumList[i];
				if(pData != null)
				if(pData.Count > 0)
				{
					foreach ( KeyValuePair<int, CFacility> pInfoIter in pData)
					{
						if(pInfoIter.Value.m_nUpgradRemainTime > 0f)
						{
							eCurrentSubClicked = Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_NONE;
							// The list index is cast straight to the enum, so list index i and the
							// enum value must match.
							eCurrentStadiumClicked = (Constant.FACILITY_STADIUM_TYPE)i;
							Util.AddMessageBox(98000000, MessageBox.TYPE.OK, OnSendChangeCooltimeFacility);
							return;
						}
					}
				}
			}
		}
		else
		{
			for(int i=1; i<7; i++)
			{
				SortedDictionary<int, CFacility> pData = pTeamInfo.m_mFacilitySubList[i];
				if(pData != null)
				if(pData.Count > 0)
				{
					foreach ( KeyValuePair<int, CFacility> pInfoIter in pData)
					{
						if(pInfoIter.Value.m_nUpgradRemainTime > 0)
						{
							eCurrentSubClicked = (Constant.FACILITY_SUB_TYPE)i;
							eCurrentStadiumClicked = Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_NONE;
							Util.AddMessageBox(98000000, MessageBox.TYPE.OK, OnSendChangeCooltimeFacility);
							return;
						}
					}
				}
			}
		}

		//진행
		//Sub
		if(pInfo.m_pData.nFacilityType == Constant.FACILITY_TYPE.FACILITY_TYPE_SUB)
		{
			// The packet carries only the facility ID as a 4-byte value; the packet type tells the
			// two kinds apart.
			NetworkModule.OutPacket pPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UpgradeFacilitySub);
			pPacket.Encode4( pInfo.m_pData.nID );
			MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(pPacket);
		}
		//Stadium
		else
		{
			NetworkModule.OutPacket pPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UpgradeFacilityStadium);
			pPacket.Encode4( pInfo.m_pData.nID );
			MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(pPacket);
		}

	}

	/// <summary>
	/// Checks points, then cash, then friend points, and only the first shortage is reported. A
	/// missing point balance offers a jump to the shop through OnGotoShopPage, while cash and
	/// friend point shortages show an error box. A requirement of 0 passes whenever the balance is
	/// not negative.
	/// </summary>
	bool CheckEnoughPointCash( long nCash, long nPoint, long nFP )
	{
		UserInfo pUserInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

		if(pUserInfo.Point < nPoint )
		{
			Util.AddMessageBoxWithImg(91003002, "point6", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage, null);
			return false;
		}
		//Cash
		if(pUserInfo.Cash < nCash)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH);
			return false;
		}
		//FP
		if(pUserInfo.FriendPoint < nFP)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_FP);
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Funds are checked before the confirmation box, and confirming leads to StartSendProcess,
	/// which may still refuse the build.
	/// </summary>
	public void OnSendUpgrade()
	{
		if(CheckEnoughPointCash(pInfo.m_pData.nPriceCash, pInfo.m_pData.nPricePoint, 0) == false)
			return;
		Util.AddCostMessageBox("Do you really want to build this facility?",
		                                 string.Empty, (int)pInfo.m_pData.nPriceCash, (int)pInfo.m_pData.nPricePoint, MessageBox.TYPE.OK_CANCEL,
		                       StartSendProcess);
	}

	/// <summary>
	/// Opens the shop on its money tab.
	/// </summary>
	void OnGotoShopPage()
	{
		Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.MONEY;
		UtilObject.UniqueInstance.CheckChangeInformation("Shop");
	}
	
	/// <summary>
	/// Speed-up price is 2 cash per started hour of remaining time, e.g. 5400 s gives 1 full hour
	/// plus a part hour, so 2 hours and a price of 4.
	/// </summary>
	public int GetAccelCash()
	{
		if(pInfo.m_nUpgradRemainTime == 0)
			return 0;
		
		// The cast drops the fraction and the remainder test below adds the part hour back.
		int nCash = (int)(pInfo.m_nUpgradRemainTime / 3600);
		if(pInfo.m_nUpgradRemainTime % 3600 > 0)
			nCash+=1;
		nCash = nCash*2;
		
		return nCash;
	}
	
	/// <summary>
	/// Shows the speed-up price at the moment the button is pressed; the payment check runs only
	/// after confirmation.
	/// </summary>
	public void OnSendAccell()
	{
		Util.AddCostMessageBox(98000002, null, GetAccelCash(), 0, MessageBox.TYPE.OK_CANCEL, OnSendPacketAccell );
		
	}
	
	/// <summary>
	/// The price is computed again here because remaining time may have dropped while the box was
	/// open.
	/// </summary>
	void OnSendPacketAccell()
	{
		if(CheckEnoughPointCash(GetAccelCash(), 0, 0 ) == false)
			return;
		
		NetworkModule.OutPacket pPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ReduceFacilityConstructTime);
		pPacket.Encode4( pInfo.m_pData.nID );
		// Unlike the upgrade packets, this one also carries the facility type so one packet serves
		// both kinds.
		pPacket.Encode4((int)pInfo.m_pData.nFacilityType);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(pPacket);	
	}

	/// <summary>
	/// Reads pInfo, which UpdateUI assigns, so UpdateUI is expected to run first. fCooldown is used
	/// only by COOLDOWN and NEXT as the time to show.
	/// </summary>
	public void SetCompleteState(FACILITY_COMPLETE_STATE nState, float fCooldown)
	{
		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		switch(nState)
		{
		case FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_COMPLETE:
			objectUnderConstruction.SetActive(false);
			labelTopPosition.stringId = 170001;
			spriteBackground.spriteName = "popup_complet bg";
			labelFinishState.gameObject.SetActive(true);
			labelFinishState.stringId = 170002;
			labelConstructionCondition.gameObject.SetActive(false);
			labelConstructionConditionLevel.gameObject.SetActive(false);
			labelRemainingStatic.gameObject.SetActive(false);
			labelRemainingDay.gameObject.SetActive(false);
			buttonBuild.gameObject.SetActive(false);
			buttonSpeedUp.gameObject.SetActive(false);
			break;
		// Same widgets as COMPLETE with a different title; objectUnderConstruction is left as it
		// is.
		case FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_CURRENT:
			labelTopPosition.stringId = 170003;
			spriteBackground.spriteName = "popup_complet bg";
			labelFinishState.gameObject.SetActive(true);
			labelFinishState.stringId = 170002;
			labelConstructionCondition.gameObject.SetActive(false);
			labelConstructionConditionLevel.gameObject.SetActive(false);
			labelRemainingStatic.gameObject.SetActive(false);
			labelRemainingDay.gameObject.SetActive(false);
			buttonBuild.gameObject.SetActive(false);
			buttonSpeedUp.gameObject.SetActive(false);
			break;
		case FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_COOLDOWN:
			// Giving fOriginTime a nonzero value turns on the per-frame progress drawing in
			// Update.
			fOriginTime = pInfo.m_pData.nDayForBuildingPeriodToSecond;
			
			objectUnderConstruction.SetActive(true);
			labelTopPosition.stringId = 170004;
			spriteBackground.spriteName = "popup_can not bg";
			labelFinishState.gameObject.SetActive(false);
			labelConstructionCondition.gameObject.SetActive(false);
			labelConstructionConditionLevel.gameObject.SetActive(false);
			labelRemainingStatic.gameObject.SetActive(true);
			labelRemainingDay.gameObject.SetActive(true);

			// Same rounded-up day count as in Update; NEXT reuses these variables because all
			// switch sections share one scope.
			float fRemainingTime = fCooldown;
			byte h = (byte)(fRemainingTime/3600/24);
			byte m = (byte)((fRemainingTime%(3600*24))/3600);
			byte s = (byte)((fRemainingTime%(3600*24))%3600/60);
			byte ss = (byte)((fRemainingTime%(3600*24))%3600%60);
			if(m > 0 || s > 0 || ss > 0)
				h+=1;
			labelRemainingDay.text = h+Singleton<StringTable>.UniqueInstance.GetString(170000);

			buttonBuild.gameObject.SetActive(false);
			buttonSpeedUp.gameObject.SetActive(true);

			// Storing fCooldown here is what Update and GetAccelCash then count down from.
			pInfo.m_nUpgradRemainTime = fCooldown;
			break;
		// Next-level layout: TeamInfo decides whether the upgrade is open, and nOverAllLevel
		// receives the overall level it reports.
		case FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_NEXT:
			objectUnderConstruction.SetActive(false);
			labelTopPosition.stringId = 170004;
			spriteBackground.spriteName = "popup_can not bg";

			//해금가능한지 체크
			bool isUpgradeable = false;
			int nCurLv = 0;
			int nOverAllLevel = 0;
			if(pInfo.m_pData.nFacilityType == Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM)
			{
				isUpgradeable = pTeamInfo.CheckUpgradeableStadium(pInfo.m_nID, ref nOverAllLevel);
			}
			else
			{
				isUpgradeable = pTeamInfo.CheckUpgradeableSub(pInfo.m_nID, ref nCurLv, ref nOverAllLevel);
			}

			// Locked: shows the build condition and, when it can be found, the name of the
			// facility it needs.
			if(isUpgradeable == false)
			{
				labelFinishState.gameObject.SetActive(false);
				labelConstructionCondition.gameObject.SetActive(true);

				if(pInfo.m_pData.nFacilityType == Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM)
				{
					// A stadium with an explicit required facility names that facility; otherwise
					// the entry with the previous ID is named.
					if(pInfo.m_pData.nLimitFacilityID > 0)
					{
						TFFacility pData = Singleton<TFPermanentData>.UniqueInstance.GetFacilityStadiumInfo(pInfo.m_pData.nLimitFacilityID);
						labelConstructionConditionLevel.gameObject.SetActive(true);
						labelConstructionConditionLevel.stringId = pData.nNameStringID;
					}
					else if( pInfo.m_pData.nID > 0 )
					{
						// The previous ID is taken as the lower level of the same facility, and
						// nothing is named when that lookup returns null.
						TFFacility pData = Singleton<TFPermanentData>.UniqueInstance.GetFacilityStadiumInfo( (int)pInfo.m_pData.nID-1 );
						if(pData != null)
						{
							labelConstructionConditionLevel.gameObject.SetActive(true);
							labelConstructionConditionLevel.stringId = pData.nNameStringID;
						}

					}
				}
				else if(pInfo.m_pData.nLimitOverAllNeed > 0)
				{
					// A sub facility gated by overall level names the facility that overall level
					// unlocks, using the level reported by CheckUpgradeableSub.
					TFFacility pData = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo( nOverAllLevel );	//종합레벨 풀리는 시설 스트링 알아옴
					labelConstructionConditionLevel.gameObject.SetActive(true);
					labelConstructionConditionLevel.stringId = pData.nNameStringID;
				}
				else if(pInfo.m_pData.nID > 0)
				{
					// Without an overall-level limit, the condition falls back to the entry with
					// the previous ID, as in the stadium branch.
					TFFacility pData = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo( (int)pInfo.m_pData.nID-1 );
					if(pData != null)
					{
						labelConstructionConditionLevel.gameObject.SetActive(true);
						labelConstructionConditionLevel.stringId = pData.nNameStringID;						
					}
				}


				labelRemainingStatic.gameObject.SetActive(false);
				labelRemainingDay.gameObject.SetActive(false);
				buttonBuild.gameObject.SetActive(false);
				buttonSpeedUp.gameObject.SetActive(false);
			}
			else
			{
				// Open: the build button is shown with the construction time taken from fCooldown.
				spriteBackground.spriteName = "popup_current level bg";
				labelFinishState.gameObject.SetActive(false);
				labelRemainingStatic.gameObject.SetActive(true);
				labelRemainingDay.gameObject.SetActive(true);
				fRemainingTime = fCooldown;
				h = (byte)(fRemainingTime/3600/24);
				m = (byte)((fRemainingTime%(3600*24))/3600);
				s = (byte)((fRemainingTime%(3600*24))%3600/60);
				ss = (byte)((fRemainingTime%(3600*24))%3600%60);
				if(m > 0 || s > 0 || ss > 0)
					h+=1;
				labelRemainingDay.text = h+Singleton<StringTable>.UniqueInstance.GetString(170000);
				buttonBuild.gameObject.SetActive(true);
				buttonSpeedUp.gameObject.SetActive(false);

				labelConstructionCondition.gameObject.SetActive(false);
				labelConstructionConditionLevel.gameObject.SetActive(false);
			}

			break;
		}
	}

	/// <summary>
	/// Makes the photo visible and assigns the given texture to it.
	/// </summary>
	void SetPhoto(Texture _photo)
	{
		texturePhoto.gameObject.SetActive(true);
		texturePhoto.mainTexture = _photo;
	}
	
	/// <summary>
	/// Resetting fOriginTime stops Update from drawing progress for the previous facility until
	/// COOLDOWN sets it again.
	/// </summary>
	public void UpdateUI(CFacility pData)
	{
		fOriginTime = 0;
		pInfo = pData;
		
		labelFacilityName.stringId = pData.m_pData.nNameStringID;

		string sNameData = string.Empty;
		if(pData.m_pData.nFacilityType == Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM)
		{
			// Stadium photos sit at a fixed height, the main stadium at 180 by 200 and its parts
			// at 156 by 156.
			Vector3 pVector = texturePhoto.transform.localPosition;
			pVector.y = 70f;
			texturePhoto.transform.localPosition = pVector;

			Vector3 VSale = texturePhoto.transform.localScale;

			if(pData.m_pData.nStadiumType == Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_STADIUM)
				sNameData = "Statium";
			else if(pData.m_pData.nStadiumType == Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_SEAT)
				sNameData = "Seat";
			else if(pData.m_pData.nStadiumType == Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_SPLINKLERS)
				sNameData = "Splinkler";
			else if(pData.m_pData.nStadiumType == Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_LIGHT)
				sNameData = "Light";
			else if(pData.m_pData.nStadiumType == Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_PLAYER_WAITING_ROOM)
				sNameData = "Waiting Room";
			else if(pData.m_pData.nStadiumType == Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_VIP_SEAT)
				sNameData = "VIP Seat";

			if(pData.m_pData.nStadiumType == Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_STADIUM)
			{
				VSale.x = 180;
				VSale.y = 200;
				texturePhoto.transform.localScale = VSale;
			}
			else
			{
				VSale.x = 156;
				VSale.y = 156;
				texturePhoto.transform.localScale = VSale;
			}

		}
		else
		{
			// Sub facility photos only get a horizontal offset per type.
			if(pData.m_pData.nSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_BUSINESS_CENTER )
			{
				Vector3 pVector = texturePhoto.transform.localPosition;
				pVector.x = -2f;
				texturePhoto.transform.localPosition = pVector;
				sNameData = "Business Center";
			}
			else if(pData.m_pData.nSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_TRAINING_CAMP )
			{
				Vector3 pVector = texturePhoto.transform.localPosition;
				pVector.x = 10f;
				texturePhoto.transform.localPosition = pVector;
				sNameData = "Training Camp";
			}
			else if(pData.m_pData.nSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_MEDIA_CENTER )
			{
				Vector3 pVector = texturePhoto.transform.localPosition;
				pVector.x = 0;
				texturePhoto.transform.localPosition = pVector;
				sNameData = "Media Center";
			}
			else if(pData.m_pData.nSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER )
			{
				Vector3 pVector = texturePhoto.transform.localPosition;
				pVector.x = 0;
				texturePhoto.transform.localPosition = pVector;
				sNameData = "Fitness Center";
			}
			else if(pData.m_pData.nSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_CAR_PARK )
			{
				Vector3 pVector = texturePhoto.transform.localPosition;
				pVector.x = 0;
				texturePhoto.transform.localPosition = pVector;
				sNameData = "Car Park";
			}
			else if(pData.m_pData.nSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_YOUTH_ACADEMY )
			{
				Vector3 pVector = texturePhoto.transform.localPosition;
				pVector.x = 6f;
				texturePhoto.transform.localPosition = pVector;
				sNameData = "Youth Academy";
			}
		}

		// Tooltip text: type name, level, explanation and the second special effect string, or
		// "None" when its ID is 0.
		sNameData = sNameData+" Level : "+pInfo.m_pData.bFacilityLevel+"\n";
		sNameData = sNameData+"Explanation : "+Singleton<StringTable>.UniqueInstance.GetString(pInfo.m_pData.nExplaneStringID)+"\n";
		sNameData += "Special Effect : ";
		if(pInfo.m_pData.nSpecialEffectStringID[1] != 0)
			sNameData += Singleton<StringTable>.UniqueInstance.GetString(this.pInfo.m_pData.nSpecialEffectStringID[1]);
		else
			sNameData += "None";

		// Sent by message, so nothing fails when the photo has no tooltip receiver.
		texturePhoto.SendMessage("SetTooltipColumnData", sNameData, SendMessageOptions.DontRequireReceiver);

		// The photo stays hidden here, and FacilitySubUi.Build is given the texture and sprite
		// name.
		texturePhoto.gameObject.SetActive(false);
		FacilitySubUi.Build( texturePhoto, pData.m_pData.sSprite);


		// The first function line appears only for a positive effect ID. The value is put into the
		// sEffectValue template and coloured yellow with the [FFFF00]…[-] colour tags.
		if((int)pData.m_pData.nEffectID > 0)
		{
			objectFunction1.SetActive(true);
			string stringData = Singleton<StringTable>.UniqueInstance.GetString(pData.m_pData.nFunctionStringID);
			stringData = stringData+" [FFFF00]"+string.Format(pData.m_pData.sEffectValue, pData.m_pData.nEffectValue)+"[-]";
			labelFunction.text = stringData;
			
		}
		else
		{
			objectFunction1.SetActive(false);
		}
		
		//Feature about facility's Special Function
		if((int)pData.m_pData.nSpecialEffectID[0] > 0)
		{
			// Second function line: media center values are sponsor IDs shown as the sponsor name,
			// youth academy values get a month word, and others show the raw value.
			objectFunction2.SetActive(true);
			string stringData = Singleton<StringTable>.UniqueInstance.GetString(pData.m_pData.nSpecialFunctionStringID[0]);
			//show media center's effect
			if(pData.m_pData.nSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_MEDIA_CENTER)
			{
				FinanceSponsorInfo pFinanceData = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(pData.m_pData.nSpecialEffectValue[0]);
				string sSponserName = Singleton<StringTable>.UniqueInstance.GetString(pFinanceData.nNameStringId);
				stringData = stringData+" [FFFF00]"+string.Format(pData.m_pData.sSpecialEffectValue[0], sSponserName)+"[-]";
			}
			else if(pData.m_pData.nSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_YOUTH_ACADEMY)
			{
				string sMonthStr =  StringTable.Get(70000076);
				stringData = stringData+" [FFFF00]"+string.Format(pData.m_pData.sSpecialEffectValue[0], pData.m_pData.nSpecialEffectValue[0])+" " +sMonthStr+"[-]";
			}
			else
			{
				stringData = stringData+" [FFFF00]"+string.Format(pData.m_pData.sSpecialEffectValue[0],  pData.m_pData.nSpecialEffectValue[0])+"[-]";
			}
			labelFunction2.text = stringData;
			
		}
		else
		{
			objectFunction2.SetActive(false);
		}



		// The icon follows the second special effect ID, except that a fitness center falls back
		// to the first ID.
		if((int)pData.m_pData.nSpecialEffectID[1] > 0)
		{
			spriteSpecialEffectIcon.gameObject.SetActive(true);
		}
		else if(pData.m_pData.nSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER)
		{	//피트니스 센터에서 효과가 1레벨은 확률이 0
			if(pData.m_pData.nSpecialEffectID[0] == 0)
				spriteSpecialEffectIcon.gameObject.SetActive(false);
			else
				spriteSpecialEffectIcon.gameObject.SetActive(true);
		}
		else
		{
			spriteSpecialEffectIcon.gameObject.SetActive(false);
		}


		// Only cleared here; when time remains, the construction object is left for
		// SetCompleteState to set.
		if(pData.m_nUpgradRemainTime <= 0)
		{
			objectUnderConstruction.SetActive(false);
		}
	}
}
