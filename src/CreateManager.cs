/*
 * Drives the club-creation wizard through four steps: team name, star players, emblem and jersey.
 * At the end it sends the new club to the server. Each step handler sends a tracking event, moves
 * the highlight with MoveStepLight, fills the next sub-manager and swaps the visible objectStep
 * panel. The create button reads the choices held by starPlayerManager, emblemManager and
 * jerseyManager, so their steps must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkModule;
using Protocol;

public class CreateManager : MonoBehaviour
{
	enum ECREATE_STEP
	{
		INSERT_TEAMNAME,
		SELECT_PLAYER,
		SELECT_EMBLEM,
		SELECT_JERSEY,
		END,
	};
	
	// ------------------------------------------------------------------
	// CreateUser GUI Define
	// ------------------------------------------------------------------
	
	public UILabel[] labelStepStaticLabel;
	public UILabel[] labelStepNameStaticLabel;
	public UISprite	spriteStepBackground;
	
	public UILabel sClubName;
	public GameObject objectButton;
	public GameObject[] objectStep;
	
	// StarPlayer
	public SelectStarPlayer_Manager starPlayerManager;
	// Emblem
	public EmblemSelect_Manager emblemManager;
	// Jersey
	public JerseySelect_Manager jerseyManager;
	
	void Start ()
	{
		MoveStepLight(ECREATE_STEP.INSERT_TEAMNAME);
	}
	
	void Update ()
	{
	}
	
	/// <summary>
	/// Sends the create packet only when Util.CheckInvalidClubName returns true for the name;
	/// otherwise only the tracking event and the logs happen.
	/// </summary>
	void	OnCreateManagerButtonClicked()
	{
		MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking( EventTrackingManager.eEventType.JerseyCompleted );
		
		Debug.Log("[CreateManagerScene] Button clicked");
		Debug.Log("[CreateManagerScene] Club Name = " + sClubName.text);
		//프로토콜 전송
		
		
		//이름이 유효한지 체크
		if (Util.CheckInvalidClubName(sClubName.text))
		{
			// Freezes the jersey picks and hides the button before sending, so the choices cannot
			// change and the button cannot be clicked a second time.
			jerseyManager.bCreating = true;
			CreateButtonActive(false);
			
			UtilObject.UniqueInstance.strMakedTeamName = sClubName.text;
			ItemInfo itemInfo;
			
			//1=남자
			int nTeamGender = 1;
			int nEmblemID = 1;
			int nHomeJerseyID = 1;
			int nAwayJerseyID = 1;
			
			//엠블럼 획일화 처리
			itemInfo = ShopManager.UniqueInstance.GetItemInfo( emblemManager.nChoicedEmblemID );
			// The packet carries each shop item's nJerseyEmblemId rather than the chosen item id.
			nEmblemID = itemInfo.nJerseyEmblemId;
			
			itemInfo = ShopManager.UniqueInstance.GetItemInfo( jerseyManager.nChoicedHomeJerseyID );
			nHomeJerseyID = itemInfo.nJerseyEmblemId;
			
			itemInfo = ShopManager.UniqueInstance.GetItemInfo( jerseyManager.nChoicedAwayJerseyID );
			nAwayJerseyID = itemInfo.nJerseyEmblemId;
			
			// Field order: name, gender, emblem, home jersey, away jersey, then a one-byte player
			// count (so 0 to 255) with one 4-byte id per player, then an empty string and a zero.
			OutPacket pck = new OutPacket(ECLIENTINTER.CI_NewChar);
			pck.EncodeStr(sClubName.text);
			pck.Encode4(nTeamGender);
			pck.Encode4(nEmblemID);
			pck.Encode4(nHomeJerseyID);
			pck.Encode4(nAwayJerseyID);
			pck.Encode1((byte)starPlayerManager.lSavedPlayer.Count);
			for (int kk = 0; kk < starPlayerManager.lSavedPlayer.Count; ++kk)
				pck.Encode4(starPlayerManager.lSavedPlayer[kk]);

			// 글로벌에서 사용하지 않는 항목
			pck.EncodeStr(string.Empty);
			pck.Encode4(0); 
			
			NetworkManager.UniqueInstance.SendPacket(pck, EINTERCLIENT.NUM_IC);
			
			FacebookController.UniqueInstance.UseOpenGraph("Appoint", "Club Name",
			(Dictionary<string, string> query) => {
				Dictionary<string, string> eventData = new Dictionary<string, string>();
				// facebook의 이벤트 처리를 위해서 넘겨줌.
				eventData.Add("name", sClubName.text);
			});
		}
	}
	
	/// <summary>
	/// 버튼 비활성화, 활성화
	/// </summary>
	/// <param name='fActive'>
	/// If set to <c>true</c> f active.
	/// </param>
	void CreateButtonActive(bool fActive)
	{
		objectButton.SetActive(fActive);
	}
	
	void	OnStepSelectAttackerPlayer()
	{
		// Tracking fires before the name check, so it is sent even when the name is rejected and
		// the wizard stays on the name step.
		MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking( EventTrackingManager.eEventType.TeamNameCompleted );
		
		if( false == Util.CheckInvalidClubName( sClubName.text ) )
			return;
		
		MoveStepLight(ECREATE_STEP.SELECT_PLAYER);
		
		// The player step opens on attackers; the midfielder and defender handlers below only swap
		// the list in starPlayerManager, without moving the step or the panel.
		List<int> listPlayer = Singleton<TFPermanentData>.UniqueInstance.GetStarPlayerList(Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER);
		starPlayerManager.SetInfo(listPlayer, Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER);
		objectStep[0].SetActive(false);
		objectStep[1].SetActive(true);
	}
	
	void	OnStepSelectMidfielderPlayer()
	{
		List<int> listPlayer = Singleton<TFPermanentData>.UniqueInstance.GetStarPlayerList(Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER);
		starPlayerManager.SetInfo(listPlayer, Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER);
	}
	
	void	OnStepSelectDefenderPlayer()
	{
		List<int> listPlayer = Singleton<TFPermanentData>.UniqueInstance.GetStarPlayerList(Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER);
		starPlayerManager.SetInfo(listPlayer, Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER);
	}
	
	void	OnStepMakedPlayerList()
	{
		starPlayerManager.OnChangeCompleteMaking();
	}
	
	void	OnStepEmblem()
	{
		MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking( EventTrackingManager.eEventType.BuildSqurdCompleted );
		
		MoveStepLight(ECREATE_STEP.SELECT_EMBLEM);
		
		emblemManager.SetData();
		// objectStep indices follow step order, 0 for the name step through 3 for the jersey step,
		// so each handler hides the previous panel and shows its own.
		objectStep[1].SetActive(false);
		objectStep[2].SetActive(true);
	}
	
	void	OnStepJersey()
	{
		MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking( EventTrackingManager.eEventType.EmblemCompleted );
		
		MoveStepLight(ECREATE_STEP.SELECT_JERSEY);
		jerseyManager.SetData();
		objectStep[2].SetActive(false);
		objectStep[3].SetActive(true);
	}
	
	/// <summary>
	/// Example: SELECT_EMBLEM has ordinal 2, so the background becomes account_step_bg3 and the
	/// labels at index 2 get the bright colours while the other three get the dim ones. Both label
	/// arrays need at least four entries.
	/// </summary>
	void	MoveStepLight(ECREATE_STEP eType)
	{
		spriteStepBackground.spriteName = "account_step_bg" + ((int)eType + 1);
		for (int i = 0; i < 4; ++i)
		{
			if (i == (int)eType)
			{
				labelStepStaticLabel[i].color = new Color(0.6784314f, 0.81960785f, 1f);
				labelStepNameStaticLabel[i].color = new Color(1, 1, 1f);
			}
			else
			{
				labelStepStaticLabel[i].color = new Color(0.4509804f, 0.60784316f, 0.78431374f);
				labelStepNameStaticLabel[i].color = new Color(0.46666667f, 0.5764706f, 0.77254903f);
			}
		}
	}
}
