/*
 * Shows one two-legged knockout tie in a panel: team names, emblems, each leg's score, a result
 * button for each leg whose sprites show the local user's outcome, and a line marking who goes
 * through on aggregate. UpdateData takes the first-leg record and an optional return-leg record.
 * It stores their league, round, slot and state, and both managers' CSNs, in private fields. The
 * click handlers later read those fields to ask for a manager's info or to request a leg's match
 * record from the server. ClearData puts the visuals back to the empty, unplayed look before a
 * panel is reused.
 */
using UnityEngine;

public class LeagueChampsKnockoutData : MonoBehaviour
{
	public UILabel		AwayNameLabel;

	public UILabel		HomeNameLabel;

	/// <summary>
	/// First-leg score labels; ClearData and UpdateData use them with no null check.
	/// </summary>
	public UILabel		AwayScoreLabel1;

	public UILabel		HomeScoreLabel1;

	/// <summary>
	/// The second-leg score labels may be left unassigned: every use checks them for null first.
	/// </summary>
	public UILabel		AwayScoreLabel2;

	public UILabel		HomeScoreLabel2;

	/// <summary>
	/// The up line marks the away side as advancing and the down line the home side; UpdateData
	/// shows one of them only when both legs are finished.
	/// </summary>
	public UISprite		UpWinLineSprite;

	public UISprite		DownWinLineSprite;

	/// <summary>
	/// Result1Button is used with no null check throughout; Result2Button, and Result2ButtonBack
	/// with it, are touched only when Result2Button is assigned.
	/// </summary>
	public UIImageButton	Result1Button;

	public UIImageButton	Result2Button;

	public UISprite		Result1ButtonBack;

	public UISprite		Result2ButtonBack;

	/// <summary>
	/// Receives the name of the side that advances, set only when both legs are finished.
	/// </summary>
	public UILabel		WinPlayerNameAtNextGame;

	public UISprite		spriteEmblemAway;

	public UISprite		spriteEmblemHome;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	// 데이터를 정리해준다.
	public void ClearData()
	{
		// The two win lines are hidden together, and only when both are assigned.
		if ( null != UpWinLineSprite && null != DownWinLineSprite )
		{
			UpWinLineSprite.gameObject.SetActive( false );

			DownWinLineSprite.gameObject.SetActive( false );
		}

		AwayNameLabel.text = string.Empty;

		HomeNameLabel.text = string.Empty;

		AwayScoreLabel1.text = string.Empty;

		if( null != AwayScoreLabel2 )
		{
			AwayScoreLabel2.text = string.Empty;

		}
		
		HomeScoreLabel1.text = string.Empty;

		if( null != HomeScoreLabel2 )
		{
			HomeScoreLabel2.text = string.Empty;
		}
		// Names go back to white, undoing the highlight colour UpdateData gives the local user's
		// team.
		HomeNameLabel.color = new Color(1, 1, 1);
		AwayNameLabel.color = new Color(1, 1, 1);
		// Tooltip ID for the unplayed look; UpdateData gives both buttons a different ID in every
		// branch.
		int nStringId = 91000165; 
		if (null != Result1Button)
		{
			Result1Button.normalSprite = "knockout_non";
			Result1Button.hoverSprite = "knockout_over";
			Result1Button.pressedSprite = "knockout_non";
			Result1ButtonBack.spriteName = "knockout_non";
			Result1Button.SendMessage("SetTooltipStringID", nStringId, SendMessageOptions.DontRequireReceiver );
		}
		if (null != Result2Button)
		{
			Result2Button.normalSprite = "knockout_non";
			Result2Button.hoverSprite = "knockout_over";
			Result2Button.pressedSprite = "knockout_non";
			Result2ButtonBack.spriteName = "knockout_non";
			Result2Button.SendMessage("SetTooltipStringID", nStringId, SendMessageOptions.DontRequireReceiver );
		}

		// The emblems stay hidden until UpdateData assigns their sprites and shows them again.
		spriteEmblemAway.gameObject.SetActive(false);

		spriteEmblemHome.gameObject.SetActive(false);
	}

	/// <summary>
	/// result1 is the first leg and must be non-null, since its teams and emblems are read before
	/// any check. result2 is the return leg with venues swapped, or null when no return leg was
	/// paired.
	/// </summary>
	public void UpdateData( SingleLeague result1, SingleLeague result2 )
	{
		string strNameAway = result1.awayUser.strTeamName;

		string strNameHome = result1.homeUser.strTeamName;

		int nAwayGoal = result1.nAwayGoal;

		int nHomeGoal = result1.nHomeGoal;

		spriteEmblemAway.gameObject.SetActive(true);
		spriteEmblemHome.gameObject.SetActive(true);

		// The sprite name wraps the icon name the shop manager returns for the team's emblem id,
		// as emblem{name}_ss.
		spriteEmblemAway.spriteName = string.Format( "emblem{0}_ss", Singleton<ShopManager>.UniqueInstance.GetJerseyIconName( ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, (int)result1.awayUser.nTeamEmblem ) );
		spriteEmblemHome.spriteName = string.Format( "emblem{0}_ss", Singleton<ShopManager>.UniqueInstance.GetJerseyIconName( ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, (int)result1.homeUser.nTeamEmblem ) );

		// Defaults of 0 give the labels and comparisons a value when result2 is null.
		int nAwayGoal2 = 0;

		int nHomeGoal2 = 0;

		if ( null != result2 )
		{
			// The return leg swaps venues, so its home goals belong to the first leg's away team.
			// A return leg ending home 2, away 1 gives nAwayGoal2 = 2 and nHomeGoal2 = 1, so both
			// legs are kept in first-leg orientation for the labels and the aggregate.
			nAwayGoal2 = result2.nHomeGoal;

			nHomeGoal2 = result2.nAwayGoal;

			nLeagueID2 = result2.nLeagueID;
			nRound2 = result2.nRound;
			nMatchSlot2 = result2.nMatchSlot;
		}

		// Cached for OpenHomeManagerInfo and OpenAwayManagerInfo.
		nHomeCSN = result1.homeUser.nCSN;
		nAwayCSN = result1.awayUser.nCSN;

		// Cached for OpenRound1MatchRecord, which sends nothing while nLeagueID1 is 0.
		nLeagueID1 = result1.nLeagueID;
		nRound1 = result1.nRound;
		nMatchSlot1 = result1.nMatchSlot;

		AwayNameLabel.text = strNameAway;

		HomeNameLabel.text = strNameHome;

		// Stored whatever the state, so OpenRound1MatchRecord can turn down a leg that is not
		// finished.
		eMatchState1 = result1.eMatchState;
		// matchstate가 왼성상태일때 스코어를 표시해줌
		if( null != result1 && result1.eMatchState == MATCHSTATE.MATCH_FINISHED )
		{
			// The scores and the first button are live only for a finished leg; otherwise the
			// score labels are hidden, not cleared.
			Result1Button.enabled = true;
			AwayScoreLabel1.gameObject.SetActive( true );
			HomeScoreLabel1.gameObject.SetActive( true );

			AwayScoreLabel1.text = string.Empty + nAwayGoal;

			HomeScoreLabel1.text = string.Empty + nHomeGoal;
		}
		else
		{
			// The button is disabled until the match finishes; the path above enables it again.
			Result1Button.enabled = false;
			AwayScoreLabel1.gameObject.SetActive( false );
			HomeScoreLabel1.gameObject.SetActive( false );
		}

		if ( null != result2 && result2.eMatchState == MATCHSTATE.MATCH_FINISHED )
		{
			// OpenRound2MatchRecord needs this field to be finished, and it is written only on
			// this path.
			eMatchState2 = result2.eMatchState;
			if ( null != Result2Button )
			{
				Result2Button.enabled = true;
			}

			if ( null != AwayScoreLabel2 )
			{
				AwayScoreLabel2.gameObject.SetActive( true );
				AwayScoreLabel2.text = string.Empty + nAwayGoal2;
			}

			if ( null != HomeScoreLabel2 )
			{
				HomeScoreLabel2.gameObject.SetActive( true );
				HomeScoreLabel2.text = string.Empty + nHomeGoal2;
			}
		}
		else
		{
			if ( null != Result2Button )
			{
				Result2Button.enabled = false;
			}
			if ( null != AwayScoreLabel2 )
			{
				AwayScoreLabel2.gameObject.SetActive( false );
			}
			if ( null != HomeScoreLabel2 )
			{
				HomeScoreLabel2.gameObject.SetActive( false );
			}
		}
		// Tooltip ID set on the buttons in all three branches below, replacing the one ClearData
		// set.
		int nStringId = 91000164;
		// The local user's side is found by comparing team names, not CSNs, and decides which
		// sprite set and comparison the buttons use.
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		// Local user is the home side: the knockout_2_ set is used and a win means more home
		// goals, so 3-1 gives knockout_2_win.
		if ( userInfo.StrTeamName == strNameHome )
		{
			//이곳은 홈팀 자신일때의 라벨색상을 갈색으로 변경
			HomeNameLabel.color = new Color( 1, 1, 0 );;
			Result1Button.SendMessage("SetTooltipStringID", nStringId, SendMessageOptions.DontRequireReceiver );
			if( result1.eMatchState == MATCHSTATE.MATCH_FINISHED )
			{
				if( nHomeGoal > nAwayGoal )
				{
					Result1Button.normalSprite = "knockout_2_win";
					Result1Button.hoverSprite = "knockout_2_win_over";
					Result1Button.pressedSprite = "knockout_2_win_down";
					Result1ButtonBack.spriteName = "knockout_2_win";
				}
				else if( nHomeGoal < nAwayGoal )
				{
					Result1Button.normalSprite = "knockout_2_lose";
					Result1Button.hoverSprite = "knockout_2_lose_over";
					Result1Button.pressedSprite = "knockout_2_lose_down";
					Result1ButtonBack.spriteName = "knockout_2_lose";
				}
				else
				{
					Result1Button.normalSprite = "knockout_2_draw";
					Result1Button.hoverSprite = "knockout_2_draw_over";
					Result1Button.pressedSprite = "knockout_2_draw_down";
					Result1ButtonBack.spriteName = "knockout_2_draw";
				}
			}
			else
			{
				Result1Button.normalSprite = "knockout_non";
				Result1Button.hoverSprite = "knockout_over";
				Result1Button.pressedSprite = "knockout_non";
				Result1ButtonBack.spriteName = "knockout_non";
			}
			// The return leg is judged with the swapped goals, so the comparison stays on the same
			// user's side.
			if( null != Result2Button )
			{
				Result2Button.SendMessage("SetTooltipStringID", nStringId, SendMessageOptions.DontRequireReceiver );
				if( null != result2 && result2.eMatchState == MATCHSTATE.MATCH_FINISHED )
				{
					if( nHomeGoal2 > nAwayGoal2 )
					{
						Result2Button.normalSprite = "knockout_2_win";
						Result2Button.hoverSprite = "knockout_2_win_over";
						Result2Button.pressedSprite = "knockout_2_win_down";
						Result2ButtonBack.spriteName = "knockout_2_win";
					}
					else if( nHomeGoal2 < nAwayGoal2 )
					{
						Result2Button.normalSprite = "knockout_2_lose";
						Result2Button.hoverSprite = "knockout_2_lose_over";
						Result2Button.pressedSprite = "knockout_2_lose_down";
						Result2ButtonBack.spriteName = "knockout_2_lose";
					}
					else
					{
						Result2Button.normalSprite = "knockout_2_draw";
						Result2Button.hoverSprite = "knockout_2_draw_over";
						Result2Button.pressedSprite = "knockout_2_draw_down";
						Result2ButtonBack.spriteName = "knockout_2_draw";
					}
				}
				else
				{
					Result2Button.normalSprite = "knockout_non";
					Result2Button.hoverSprite = "knockout_over";
					Result2Button.pressedSprite = "knockout_non";
					Result2ButtonBack.spriteName = "knockout_non";
				}
			}
		}
		else if( userInfo.StrTeamName == strNameAway )
		{
			//이곳은 어웨이팀 자신일때의 라벨색상을 갈색으로 변경
			AwayNameLabel.color = new Color( 1, 1, 0 );;
			Result1Button.SendMessage("SetTooltipStringID", nStringId, SendMessageOptions.DontRequireReceiver );
			if( result1.eMatchState == MATCHSTATE.MATCH_FINISHED )
			{
				if( nHomeGoal < nAwayGoal )
				{
					Result1Button.normalSprite = "knockout_1_win";
					Result1Button.hoverSprite = "knockout_1_win_over";
					Result1Button.pressedSprite = "knockout_1_win_down";
					Result1ButtonBack.spriteName = "knockout_1_win";
				}
				else if( nHomeGoal > nAwayGoal )
				{
					Result1Button.normalSprite = "knockout_1_lose";
					Result1Button.hoverSprite = "knockout_1_lose_over";
					Result1Button.pressedSprite = "knockout_1_lose_down";
					Result1ButtonBack.spriteName = "knockout_1_lose";
				}
				else
				{
					Result1Button.normalSprite = "knockout_1_draw";
					Result1Button.hoverSprite = "knockout_1_draw_over";
					Result1Button.pressedSprite = "knockout_1_draw_down";
					Result1ButtonBack.spriteName = "knockout_1_draw";
				}
			}
			else
			{
				Result1Button.normalSprite = "knockout_non";
				Result1Button.hoverSprite = "knockout_over";
				Result1Button.pressedSprite = "knockout_non";
				Result1ButtonBack.spriteName = "knockout_non";
			}
			if( null != Result2Button )
			{
				Result2Button.SendMessage("SetTooltipStringID", nStringId, SendMessageOptions.DontRequireReceiver );
				if( null != result2 && result2.eMatchState == MATCHSTATE.MATCH_FINISHED )
				{
					if( nHomeGoal2 < nAwayGoal2 )
					{
						Result2Button.normalSprite = "knockout_1_win";
						Result2Button.hoverSprite = "knockout_1_win_over";
						Result2Button.pressedSprite = "knockout_1_win_down";
						Result2ButtonBack.spriteName = "knockout_1_win";
					}
					else if( nHomeGoal2 > nAwayGoal2 )
					{
						Result2Button.normalSprite = "knockout_1_lose";
						Result2Button.hoverSprite = "knockout_1_lose_over";
						Result2Button.pressedSprite = "knockout_1_lose_down";
						Result2ButtonBack.spriteName = "knockout_1_lose";
					}
					else
					{
						Result2Button.normalSprite = "knockout_1_draw";
						Result2Button.hoverSprite = "knockout_1_draw_over";
						Result2Button.pressedSprite = "knockout_1_draw_down";
						Result2ButtonBack.spriteName = "knockout_1_draw";
					}
				}
				else
				{
					Result2Button.normalSprite = "knockout_non";
					Result2Button.hoverSprite = "knockout_over";
					Result2Button.pressedSprite = "knockout_non";
					Result2ButtonBack.spriteName = "knockout_non";
				}
			}
		}
		else
		{
			// For a tie without the local user, both buttons keep the neutral sprites even when
			// scores are shown.
			Result1Button.SendMessage("SetTooltipStringID", nStringId, SendMessageOptions.DontRequireReceiver );
			Result1Button.normalSprite = "knockout_non";
			Result1Button.hoverSprite = "knockout_over";
			Result1Button.pressedSprite = "knockout_non";
			Result1ButtonBack.spriteName = "knockout_non";
			if( null != Result2Button )
			{
				Result2Button.SendMessage("SetTooltipStringID", nStringId, SendMessageOptions.DontRequireReceiver );
				Result2Button.normalSprite = "knockout_non";
				Result2Button.hoverSprite = "knockout_over";
				Result2Button.pressedSprite = "knockout_non";
				Result2ButtonBack.spriteName = "knockout_non";
			}
		}


		// Who advances is decided only when both lines are assigned and both legs are finished.
		if ( null != UpWinLineSprite && null != DownWinLineSprite && null != result1 && result1.eMatchState == MATCHSTATE.MATCH_FINISHED && null != result2 && 
		    result2.eMatchState == MATCHSTATE.MATCH_FINISHED )
		{
			// The aggregate uses first-leg orientation: legs of 1-2 and 1-1 (home-away) give away
			// 3 and home 2, so the up line and the away name are shown.
			if ( nAwayGoal + nAwayGoal2 > nHomeGoal + nHomeGoal2 )
			{
				UpWinLineSprite.gameObject.SetActive( true );

				DownWinLineSprite.gameObject.SetActive( false );

				if ( null != WinPlayerNameAtNextGame )
				{
					WinPlayerNameAtNextGame.text = strNameAway;
				}
			}
			else if( nAwayGoal + nAwayGoal2 == nHomeGoal + nHomeGoal2 )
			{
				UpWinLineSprite.gameObject.SetActive( true );
				DownWinLineSprite.gameObject.SetActive( false );
				if ( null != WinPlayerNameAtNextGame )
				{
					WinPlayerNameAtNextGame.text = strNameAway;
				}
			}
			else
			{
				UpWinLineSprite.gameObject.SetActive( false );

				DownWinLineSprite.gameObject.SetActive( true );
				
				if ( null != WinPlayerNameAtNextGame )
				{
					WinPlayerNameAtNextGame.text = strNameHome;
				}
			}
		}
	}


	/// <summary>
	/// Unity's SendMessage calls SendMgrInfoPacket on every component of this GameObject with the
	/// cached CSN; without DontRequireReceiver, a missing receiver is logged as an error.
	/// </summary>
	public void OpenAwayManagerInfo()
	{
		gameObject.SendMessage( "SendMgrInfoPacket", nAwayCSN );
	}

	public void OpenHomeManagerInfo()
	{
		gameObject.SendMessage( "SendMgrInfoPacket", nHomeCSN );
	}

	// 1차전 전적을 요청한다.
	public void OpenRound1MatchRecord()
	{
		// Zero is the field's default before UpdateData has run, and it stops the request here.
		if( 0 == nLeagueID1 )
		{
			Debug.Log( "LeagueID is 0" );
			return;
		}	
		if( eMatchState1 != MATCHSTATE.MATCH_FINISHED)
			return;
		// The payload order is a 4-byte league id, then a 1-byte round and a 1-byte match slot.
		NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RequestMatchRecord );
		packet.Encode4( nLeagueID1 );
		packet.Encode1( nRound1 );
		packet.Encode1( nMatchSlot1 );	// 1부터 시작 0은 사용중지

		// The reply handler is set on the packet handler before sending, so the response goes to
		// UtilObject's OnMatchRecordAction.
		Singleton<PacketHandler>.UniqueInstance.OnMatchRecordAction = UtilObject.UniqueInstance.OnMatchRecordAction;

		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( packet, Protocol.EINTERCLIENT.NUM_IC );
	}

	// 2차전 전적을 요청한다.
	public void OpenRound2MatchRecord()
	{
		// Builds the same request as OpenRound1MatchRecord from the return leg's cached fields;
		// nLeagueID2 stays 0 until a return leg is given.
		if( 0 == nLeagueID2 )
		{
			Debug.Log( "LeagueID is 0" );
			return;
		}
		if( eMatchState2 != MATCHSTATE.MATCH_FINISHED)
			return;
		NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RequestMatchRecord );
		packet.Encode4( nLeagueID2 );
		packet.Encode1( nRound2 );
		packet.Encode1( nMatchSlot2 );	// 1부터 시작 0은 사용중지


		Singleton<PacketHandler>.UniqueInstance.OnMatchRecordAction = UtilObject.UniqueInstance.OnMatchRecordAction;

		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( packet, Protocol.EINTERCLIENT.NUM_IC );
	}

	/// <summary>
	/// Filled by UpdateData and read by the click handlers; ClearData leaves them as they are.
	/// </summary>
	int nHomeCSN;
	int nAwayCSN;

	uint	nLeagueID1;
	byte 	nRound1;
	byte 	nMatchSlot1;

	uint	nLeagueID2;
	byte 	nRound2;
	byte 	nMatchSlot2;

	MATCHSTATE eMatchState1;
	MATCHSTATE eMatchState2;
}
