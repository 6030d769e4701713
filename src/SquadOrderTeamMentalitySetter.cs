using UnityEngine;

/// <summary>
/// Drives the team-mentality slider and recolours and repositions the eleven formation icons to
/// match the current formation.
/// </summary>
public class SquadOrderTeamMentalitySetter : MonoBehaviour {

	//전술 화면의 포메이션 아이콘
	public GameObject Formation1;
	public GameObject Formation2;
	public GameObject Formation3;
	public GameObject Formation4;
	public GameObject Formation5;
	public GameObject Formation6; 
	public GameObject Formation7;
	public GameObject Formation8; 
	public GameObject Formation9;
	public GameObject Formation10;
	public GameObject Formation11;

	// 포지션에 맞는 이미지 설정 타입 컬러
	GameObject[] FormationObject;

	// 팀 사기 슬라이드 바
	public UISlider SliderGage;	

	// 설정 되는 라벨. 
	public UILabel LabelStatus;
	// 설정 되는 화살표 
	public UISprite SpriteArrow;

	// 모드 바뀌었을때 저장 
	public GameObject SaveCancelObject;

	// 최초 설정 
	bool fInit = false;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	// 리셋 데이터 
	public void Reset()
	{
		SetData();
	}

	// 슬라이더가 바뀔때 
	public void OnChangeSlider()
	{
		// onchange 처음 최초 호출되어 else 문에 들어레기 위해서 
		if(fInit == false)
		{
			// The first OnChangeSlider call only sets this flag, so the order sound plays from the
			// second change onward.
			fInit = true;
		}
		else
			MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Formation_Order, false);

		// 최초 알파 값 초기화 
		SpriteArrow.alpha = 1.0f;
		// 데이터 받아옴 
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		// 슬라이더 현재 바의 비율 
		float tempRatePer = (SliderGage.sliderValue * 100);
		// Truncation means only exact quarter stops (0, 25, 50, 75, 100) match a case; any value
		// in between leaves the level unchanged.
		int tempRatePerInt = (int)tempRatePer;

		// 해당 슬라이더 게이지 선택시 설정된 레벨 값 수정 
		switch(tempRatePerInt)
		{
		// index 추가하거나 감소 시킬 때는 1로 시작하니까 주의
			case 0:
				// Slider stops map to levels 1 to 5; order slot 1 is the one edited here and read
				// back in SetData.
				teamInfo.m_aTempOrder[1].m_nLevel = 1;
			break;
			case 25:
				teamInfo.m_aTempOrder[1].m_nLevel = 2;
			break;
			case 50:
				teamInfo.m_aTempOrder[1].m_nLevel = 3;
			break;
			case 75:
				teamInfo.m_aTempOrder[1].m_nLevel = 4;
			break;
			case 100:
				teamInfo.m_aTempOrder[1].m_nLevel = 5;
			break;
		}

		// SetData snaps the slider back to the stored level, so a drag between stops returns to
		// the last valid stop.
		SetData();
	}

	// 데이터 교체 
	public void SetData()
	{
		//포메이션 데이터 받아옴 
		if(FormationObject == null)
		{
			// Built once on first use; the slot order here fixes which icon each counted starter
			// is drawn on.
			FormationObject = new GameObject[11]{Formation1,Formation2,Formation3,Formation4,Formation5,Formation6,Formation7,Formation8,
				Formation9,Formation10,Formation11};
		}

		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

		// Counts icons placed so far; it indexes FormationObject separately from the 18 formation
		// slots.
		int nFormationCnt = 0;
		// formation icon 변경 색상 지정 및 조정 
		for(int i = 0; i < 18; i++)
		{
			// 11명의 플레이어 선수 출력되었을때 
			if(nFormationCnt >= 11)
				break;

			// 선수가 있을때만 출력 하게 설정 (11명만 출력하게 FormationNum 설정해야 함)
			if(teamInfo.m_aFormation[userInfo.nCurrentFormationNum].m_anFormationPlayerPos[i] >= 24)
				continue;
			
			// 이미지 성갈 변수 
			string spriteColor = null;
		
			// Slots whose position value is 24 or more are skipped above, so only values below 24
			// are coloured here.
			switch((Position)teamInfo.m_aFormation[userInfo.nCurrentFormationNum].m_anFormationPlayerPos[i])
			{
				// 수비 
				case Position.LB:
				case Position.LCB:
				case Position.CB:
				case Position.RCB:
				case Position.RB:
				case Position.RES:			// 수비 퇴장 
				spriteColor = "Tool tip_green";	// 녹색
				break;
				// 미드필더 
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
				spriteColor = "Tool tip_blue";	// 파란색 
				break;
				// 공격수 
				case Position.LS:
				case Position.ST:
				case Position.RS:
				spriteColor = "Tool tip_red"; // 레드
				break;
				//골키퍼
				case Position.GK:
				spriteColor = "Tool tip_yellow"; // 옐로우 
				break;
				default:
				spriteColor = "Tool tip_blue";	// 파란색 
				break;
			}
		
			UISprite tempFormationSprite = FormationObject[nFormationCnt].GetComponent<UISprite>();
			tempFormationSprite.spriteName = spriteColor;

			// Position 데이터 위치 받아옴. 
			FieldPositionData playerPositionData;
			bool fSuccess = PlayerFieldPosition.dictFormationTapPosition.TryGetValue(
				(Position)teamInfo.m_aFormation[userInfo.nCurrentFormationNum].m_anFormationPlayerPos[i], out playerPositionData);
			// On a missing position the method returns early, leaving later icons, the arrow,
			// label, slider and save button unchanged.
			if(!fSuccess)
			{
				// The logged value is the slot index cast to Position, not the position that
				// failed the lookup.
				Debug.Log(string.Format("PlayerFieldPosition.UniqueInstance.dictFieldPosition.TryGetValue,{0}",(Position)i));
				return;
			}
		
			//선수 위치 설정 
			FormationObject[nFormationCnt].transform.localPosition = new Vector3(playerPositionData.PositionVec.x, playerPositionData.PositionVec.y,playerPositionData.PositionVec.z);

			// Incremented only after an icon is placed, so at most eleven icons are used.
			nFormationCnt++;
		}

		// 해당 label 남과별 색상 지정 및 조정 
		int tempIndex = teamInfo.m_aTempOrder[1].m_nKind * 10 + teamInfo.m_aTempOrder[1].m_nLevel;
		
		// Order key is kind * 10 + level, e.g. kind 2 at level 3 gives 23.
		TFOrder tempFOrder = Singleton<TFPermanentData>.UniqueInstance.GetOrder(tempIndex);

		// (spriteEG = 없으면 0) ... 의미 없는 값이여서 하이드 시킴.
		if(tempFOrder.strEffectImage == "0")
		{
			// An effect image of "0" hides the arrow; OnChangeSlider resets alpha to 1 before the
			// next SetData.
			SpriteArrow.alpha = 0.0f;
		}
		else
		{	// 값이 있으면 출력 
			SpriteArrow.spriteName = tempFOrder.strEffectImage;
		}
		
		// 값 출력 
		LabelStatus.stringId = tempFOrder.nStatusStringID;

		// 슬라이더에 값설징 
		float add =(float)1.0f/4.0f;
		// Level 1..5 maps back to 0, 0.25, 0.5, 0.75, 1.0, e.g. level 4 gives 0.75.
		float tempRate = (teamInfo.m_aTempOrder[1].m_nLevel - 1) * add;
		SliderGage.sliderValue = tempRate;
	
		// 임시 명령 데이터와 서버 명령 데이터가 같지 않으면 
		if(!Singleton<UserManager>.UniqueInstance.TeamInfo.IsEqualTotalData())
		{
			// The save/cancel controls show only while the temporary orders differ from the stored
			// ones.
			SaveCancelObject.SetActive(true);
		}
		else
		{
			SaveCancelObject.SetActive(false);
		}
	}
}
