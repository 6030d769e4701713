/*
 * Runs the star-player selection of user creation and then builds the rest of the squad. SetInfo
 * fills the grid with one SelectStarPlayer_Setter row per candidate of the current role. Clicks
 * and the arrow buttons all end in OnSelectStarPlayer, which updates the card popup and the
 * highlight. A confirmed choice is stored in nrrSelectedStarPlayer, and the object named Intro is
 * told to start the next step. OnChangeCompleteMaking then fills lSavedPlayer with the stars plus
 * random normal players, and Update reveals one of them into objectMakedPlayerList every half
 * second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using F1Logger;


public class SelectStarPlayer_Manager : MonoBehaviour
{
	//=====================================================================
	// Enum
	//=====================================================================
	enum EMAKE_PLAYER_COUNT
	{
		/// <summary>
		/// STRIKER and CB both equal 3, so they compare equal as enum values.
		/// </summary>
		STRIKER = 3,
		CB = 3,
		GK = 2
	}
	//=====================================================================
	// Inspector
	//=====================================================================
	public PlayerCardPopup 	playerCardPopup;
	public UIGrid			gridPlayerList;
	public UILabel			labelSelectPlayerType;

	//--------------------------------------------------
	// Private variabless
	//--------------------------------------------------
	// 공격수, 수비수, 미드필더 리스트.
    public int[]	   	    nrrSelectedStarPlayer = { 0, 0, 0, 0 };

	private int				nChoicedPlayerID	= 0;
	/// <summary>
	/// Grid position of the current selection; the arrow handlers keep it within 0 to childCount -
	/// 1.
	/// </summary>
	private int				nCurrentIndex		= 0;

	// 현재 what single 인지...
	private Constant.ECREATE_USER_PLAYER_TYPE	eCurrentStep = Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER;

	// Game Object Manager. 
	private GameObject						pManager			= null;

	// Select Ace Player
	public GameObject						objectSelectAcePlayer	= null;
	public GameObject						objectCompleteMaking	= null;

	//--------------------------------------------------
	// Making Player List
	//--------------------------------------------------
	public GameObject[]						objectMakedPlayerList;
	/// <summary>
	/// Filled by MakeOtherPlayerList in order: the three chosen stars, then strikers, midfielders,
	/// full-backs, centre-backs and goalkeepers; FillPlayerListUI reveals it front to back.
	/// </summary>
	public List<int>						lSavedPlayer			= new List<int>();
	private int								nCurrentMakedPlayerIndex = 0;
	private float							fUpdateCool				= 0;
	private bool							bStartMakePlayerEffect	= false;

	public UILabel							labelSelectedNum		= null;
	public UISprite							spritePositionRightBackground	= null;
	public UISprite							spritePositionLeftBackground	= null;

	//=====================================================================
	// Function
	//=====================================================================
	private void Start()
	{
	}

	void Update()
	{
		if ( bStartMakePlayerEffect == false )
	       return;

		fUpdateCool -= Time.deltaTime;

		// fUpdateCool starts at 0, so the first reveal happens on the first Update after the
		// effect starts, then every 0.5 seconds.
		if ( fUpdateCool <= 0.0f )
		{
		   FillPlayerListUI();
		   fUpdateCool = 0.5f;
		}//end if
	}

	void Awake()
	{
		// ChoiceProcess sends its step messages to this object; with RequireReceiver Unity logs an
		// error if it has no matching method.
		pManager	= GameObject.Find("Intro");
	}
	
	public void SetInfo( List<int> listPlayerID, Constant.ECREATE_USER_PLAYER_TYPE eType )
	{
	    try
		{
			eCurrentStep	= eType;
			
			if ( eType == Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER )
			{
				spritePositionLeftBackground.spriteName 	= "account_st_bg";
				spritePositionRightBackground.spriteName 	= "account_st_bg";
				labelSelectPlayerType.stringId				= 190005;
			}//end if
			else if ( eType == Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER )
			{
				spritePositionLeftBackground.spriteName 	= "account_def_bg";
				spritePositionRightBackground.spriteName 	= "account_def_bg";
				labelSelectPlayerType.stringId				= 190006;
			}
			else if ( eType == Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER )
			{
				spritePositionLeftBackground.spriteName 	= "account_mid_bg";
				spritePositionRightBackground.spriteName 	= "account_mid_bg";
				labelSelectPlayerType.stringId				= 190007;
			}//end if
			
	
			// Destory All Child.
			for ( int i = 0; i < gridPlayerList.transform.childCount; ++i )
			{
				Transform	childTran = gridPlayerList.transform.GetChild(i);				
				Component.DestroyObject( childTran.gameObject );
			}//end for
			// Destroy is deferred, so detaching keeps the old rows out of childCount and GetChild,
			// which Reposition, the arrows and OnSelectStarPlayer all rely on.
			gridPlayerList.transform.DetachChildren();
			
			// Add 
			for ( int i = 0; i < listPlayerID.Count; i++ )
			{
				GameObject 					pObject = (GameObject)GameObject.Instantiate( Resources.Load("Prefabs/CreateUser/PlayerSelectList_Prefab")  );
				pObject.transform.parent 		= gridPlayerList.transform;
				pObject.transform.localScale	= Vector3.one;
				pObject.transform.localPosition = Vector3.zero;
				pObject.SetActive( true );
	
				SelectStarPlayer_Setter	pSetter	= pObject.GetComponent<SelectStarPlayer_Setter>();
				// Each row keeps its position in listPlayerID as nIndex, which OnSelectStarPlayer
				// later stores as the current index.
				pSetter.SetData( listPlayerID[i], i );
				
				UIPanel	panel	= pObject.GetComponent<UIPanel>();
				if ( panel )
				{
					Destroy( panel );
				}//end if
			}//end for
			gridPlayerList.Reposition();
	
			// The first candidate is preselected; an empty listPlayerID makes index 0 throw, and
			// the catch below logs it.
			CreateUserMessage		msg	= new CreateUserMessage();
			msg.nIndex					= 0;
			msg.nPlayerID				= listPlayerID[0];
			OnSelectStarPlayer( msg );
		}catch ( Exception exp )
		{
            F1Logger.Logger.LogError(exp.Message);
            F1Logger.Logger.LogError(exp.StackTrace);
		}
	}

	//--------------------------------------------------
	// Left 
	//--------------------------------------------------
	public void OnLeftSelectPlayer()
	{
		if ( nCurrentIndex == 0 )
			return;
		
		--nCurrentIndex;

		// Reads the id and index back from the row so arrow navigation takes the same path as a
		// click on that row.
		SelectStarPlayer_Setter	pSetter		= gridPlayerList.transform.GetChild( nCurrentIndex ).GetComponent<SelectStarPlayer_Setter>();
		CreateUserMessage		msg			= new CreateUserMessage();
		msg.nPlayerID						= pSetter.nPlayerID;
		msg.nIndex							= pSetter.nIndex;
		OnSelectStarPlayer( msg );
	}

	//--------------------------------------------------
	// Right 
	//--------------------------------------------------
	public void OnRightSelectPlayer()
	{
		if ( nCurrentIndex >= gridPlayerList.transform.childCount - 1 )
			return;
		
		++nCurrentIndex;
		
		SelectStarPlayer_Setter	pSetter		= gridPlayerList.transform.GetChild( nCurrentIndex ).GetComponent<SelectStarPlayer_Setter>();
		CreateUserMessage		msg			= new CreateUserMessage();
		msg.nPlayerID						= pSetter.nPlayerID;
		msg.nIndex							= pSetter.nIndex;
		OnSelectStarPlayer( msg );
	}

	public void OnSelectStarPlayer( CreateUserMessage pMessage )
	{
		nChoicedPlayerID			= pMessage.nPlayerID;
		playerCardPopup.SetData( pMessage.nPlayerID );
		nCurrentIndex				= pMessage.nIndex;
		// One-based position over a fixed 20, e.g. nIndex 4 shows 5/20.
		labelSelectedNum.text		= (pMessage.nIndex+1) + "/20";

		for ( int i = 0; i < gridPlayerList.transform.childCount; ++i )
		{
			SelectStarPlayer_Setter	pSetter	= gridPlayerList.transform.GetChild( i ).gameObject.GetComponent<SelectStarPlayer_Setter>();
			// Rows are matched by player id, not index, so a repeated id would highlight every row
			// that has it.
			pSetter.OnSelected( pSetter.nPlayerID == pMessage.nPlayerID );
		}//end for
	}

	//--------------------------------------------------
	// Choice 
	//--------------------------------------------------
	public void ChoiceProcess()
	{
		// 공격수를 선택하였고.
		if ( eCurrentStep == Constant.ECREATE_USER_PLAYER_TYPE.ATTACKER )
		{
			// Steps run attacker, midfielder, defender, storing the choices in slots 1, 2 and 3;
			// each step then asks Intro to move on.
			nrrSelectedStarPlayer[1] = nChoicedPlayerID;
			pManager.SendMessage( "OnStepSelectMidfielderPlayer", SendMessageOptions.RequireReceiver );
		}
		else if ( eCurrentStep == Constant.ECREATE_USER_PLAYER_TYPE.MIDFIELDER )
		{	
			nrrSelectedStarPlayer[2] = nChoicedPlayerID;
			pManager.SendMessage( "OnStepSelectDefenderPlayer", SendMessageOptions.RequireReceiver);
		}
		else if ( eCurrentStep == Constant.ECREATE_USER_PLAYER_TYPE.DEFENDER )
		{	
			nrrSelectedStarPlayer[3]	= nChoicedPlayerID;
			pManager.SendMessage( "OnStepMakedPlayerList", SendMessageOptions.RequireReceiver );
		}//end if
	}

	/// <summary>
	/// ChoiceProcess is handed to the OK/Cancel message box as its callback.
	/// </summary>
	public void OnChoice()
	{
		// Ask Player Are You Sure!
		Util.AddMessageBox( 190020, MessageBox.TYPE.OK_CANCEL, ChoiceProcess );		
	}

	public void OnChangeCompleteMaking()
	{
		objectSelectAcePlayer.SetActive( false );
		objectCompleteMaking.SetActive( true );
		// The list is built before the flag is set, so the first Update already has players to
		// reveal.
		MakeOtherPlayerList();
		bStartMakePlayerEffect	= true;
	}

	#region Making Random Player List
    //-------------------------------------------------------------------------------
	// Making Random Player List
	//-------------------------------------------------------------------------------
	public void MakeOtherPlayerList()
	{
		// 우선 초기화.
		lSavedPlayer.Add( nrrSelectedStarPlayer[1] );
		lSavedPlayer.Add( nrrSelectedStarPlayer[2] );
		lSavedPlayer.Add( nrrSelectedStarPlayer[3] );

		// Strikers come from one pool merging the LS, RS and ST lists; the insert skips ids
		// already saved, so overlaps between these lists add no player twice.
		List<int>	listPlayer	= new List<int>();
		listPlayer.AddRange( Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList( Position.LS ) );
		listPlayer.AddRange( Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList( Position.RS ) );
		listPlayer.AddRange( Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList( Position.ST ) );

		// 선수 저장 리스트에 Strikier 들을 보관해 둠.
		InsertPlayerToSavedList( listPlayer, ref lSavedPlayer, Position.ST, (int)EMAKE_PLAYER_COUNT.STRIKER);

		// Midfielder 뽑음.
		TFPlayer playerInfo 	= Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(nrrSelectedStarPlayer[2]);
		// One midfielder per position from LAM to RDM, skipping the position equal to the chosen
		// midfielder's first preferred position, e.g. a CM star yields 8 drawn midfielders.
		if (playerInfo.caConstAttr.nPreferPosition1 != (int)Position.LAM)
		{
			InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.LAM), ref lSavedPlayer, Position.LAM, 1);
		}
		if (playerInfo.caConstAttr.nPreferPosition1 != (int)Position.CAM)
		{
			InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.CAM), ref lSavedPlayer, Position.CAM, 1);
		}
		if (playerInfo.caConstAttr.nPreferPosition1 != (int)Position.RAM)
		{
			InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.RAM), ref lSavedPlayer, Position.RAM, 1);
		}
		if (playerInfo.caConstAttr.nPreferPosition1 != (int)Position.LM)
		{
			InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.LM), ref lSavedPlayer, Position.LM, 1);
		}
		if (playerInfo.caConstAttr.nPreferPosition1 != (int)Position.CM)
		{
			InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.CM), ref lSavedPlayer, Position.CM, 1);
		}
		if (playerInfo.caConstAttr.nPreferPosition1 != (int)Position.RM)
		{
			InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.RM), ref lSavedPlayer, Position.RM, 1);
		}
		if (playerInfo.caConstAttr.nPreferPosition1 != (int)Position.LDM)
		{
			InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.LDM), ref lSavedPlayer, Position.LDM, 1);
		}
		if (playerInfo.caConstAttr.nPreferPosition1 != (int)Position.CDM)
		{
			InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.CDM), ref lSavedPlayer, Position.CDM, 1);
		}
		if (playerInfo.caConstAttr.nPreferPosition1 != (int)Position.RDM)
		{
			InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.RDM), ref lSavedPlayer, Position.RDM, 1);
		}
		
		// Same rule for the chosen defender: LB and RB are skipped when they match.
		playerInfo 				= Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(nrrSelectedStarPlayer[3]);
		if (playerInfo.caConstAttr.nPreferPosition1 != (int)Position.LB)
		{
			InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.LB), ref lSavedPlayer, Position.LB, 1);
		}

		if (playerInfo.caConstAttr.nPreferPosition1 != (int)Position.RB)
		{
			InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.RB), ref lSavedPlayer, Position.RB, 1);
		}

		listPlayer.RemoveAll( item => false );
		
		// Centre-backs drop from 3 to 2 when the defender prefers CB. With a CM midfielder and a
		// CB defender the list holds 3 stars, 3 strikers, 8 midfielders, LB, RB, 2 centre-backs
		// and 2 goalkeepers, 20 in all, if each pool has enough eligible players.
		int 		nSetCount			= 3;
		if (playerInfo.caConstAttr.nPreferPosition1 == (int)Position.CB)
		{
			--nSetCount;
		}
		InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.CB), ref lSavedPlayer, Position.CB, nSetCount);
		InsertPlayerToSavedList(Singleton<TFPermanentData>.UniqueInstance.GetNormalPlayerList(Position.GK), ref lSavedPlayer, Position.GK, 2);
	}//end MakeOtherPlayerList

	//--------------------------------------------------
	// Insert Position Player To Saved List
	//--------------------------------------------------
	public void InsertPlayerToSavedList( List<int> sourceList, ref List<int> savedList, Position ePos, int nCount )
	{
		int 	nSetCount	= 0;
		// An empty source adds nothing; a source with too few eligible players ends the loop when
		// nRemain reaches 0, adding fewer than nCount.
		if ( sourceList.Count == 0 )
		{
			return;
		}//end if
		
		// Works on a copy so the swaps below don't reorder the list the caller passed in.
		sourceList		= new List<int>( sourceList );
		int 	nRemain		= sourceList.Count;
		while ( nSetCount < nCount && nRemain > 0 )
		{
			// Upper bound is exclusive for int Random.Range, so any index not yet drawn can be
			// picked; the pick is moved past nRemain so that it is drawn once at most.
			int 	nPickIndex	 	= UnityEngine.Random.Range(0, nRemain);
			// nRemain drops before any skip below, so every pass uses up one candidate and the
			// loop ends after at most sourceList.Count passes. E.g. source 7, 8, 9 with Range
			// returning 0: nRemain becomes 2, the swap gives 9, 8, 7 and the pick is 7 at index 2.
			--nRemain;
			int 	nPicked			= sourceList[nPickIndex];
			sourceList[nPickIndex]	= sourceList[nRemain];
			sourceList[nRemain]		= nPicked;
			nPickIndex				= nRemain;
			bool 	bExist			= false;
			
			// The position range decides which chosen star is excluded: from LDM up to 20 the
			// midfielder, LB to RB the defender, 21 to 23 the attacker.
			if ((int)ePos >= (int)Position.LDM && (int)ePos < 21)
			{
				if ( nrrSelectedStarPlayer[2] == sourceList[nPickIndex] )
					continue;
			}
			else if ((int)ePos >= (int)Position.LB && (int)ePos <= (int)Position.RB)
			{
				if ( nrrSelectedStarPlayer[3] == sourceList[nPickIndex] )
					continue;
			}
			else if ((int)ePos >= 21 && (int)ePos < 24)
			{
				if ( nrrSelectedStarPlayer[1] == sourceList[nPickIndex] )
					continue;
			}
			
			// An id already saved, such as a star or a player from an overlapping pool, is not
			// added again and does not count toward nCount.
			for ( int i = 0; i < savedList.Count; i++ )
			{
				if ( savedList[i] == sourceList[nPickIndex] )
				{
					bExist = true;
					break;
				}//end if
			}//end for 
			
			if ( bExist == false )
			{
				savedList.Add( sourceList[nPickIndex] );
				++nSetCount;
			}//end if
		}//end while		
	}//end InsertPlayerToSavedList

	public void FillPlayerListUI()
	{
		// Stops the reveal once every saved player is shown; objectMakedPlayerList needs at least
		// lSavedPlayer.Count entries.
		if ( nCurrentMakedPlayerIndex >= lSavedPlayer.Count )
		{
			bStartMakePlayerEffect = false;
			return;
		}//end if
		
		MakedPlayerList_Setter	pSetter	= objectMakedPlayerList[nCurrentMakedPlayerIndex].GetComponent<MakedPlayerList_Setter>();
		pSetter.SetData( lSavedPlayer[nCurrentMakedPlayerIndex] );
		objectMakedPlayerList[nCurrentMakedPlayerIndex].SetActive( true );
		++nCurrentMakedPlayerIndex;
	}//end FillPlayerListUI

	#endregion Making Random Player List
}
