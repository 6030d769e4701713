/*
 * Shows one league entry inside a rolling widget: it picks one child panel from the player's
 * record and passes clicks and horizontal drags to the widget controller. Update reads the entry's
 * kind from the number in the GameObject name once the league data reports it is loaded. InitItem
 * then activates the Items child whose index equals the chosen E_SUBTYPE and sends that child
 * SetData. OnPress, OnDrag and OnClick share the drag fields. A press records the start point and
 * pauses rolling, a drag moves the rolling container, and the release decides which way to move.
 */
using System.Collections;
using UnityEngine;

public class LeagueWidget_UI_ItemController : MonoBehaviour
{
	/// <summary>
	/// Each value is used directly as an index into Items, so the serialized array must follow this
	/// order: NOPLAY 0, NORMAL 1, TOURNAMENT 2, TOUR 3.
	/// </summary>
	public enum E_SUBTYPE
	{
		NOPLAY = 0,
		NORMAL,
		TOURNAMENT,
		TOUR,
		NUM
	}
	/// <summary>
	/// InitItem casts these values numerically to Constant.LEAGUE_TYPE, and OnClick uses them as
	/// the PvP start tab index.
	/// </summary>
	public enum E_TYPE
	{
		LEAGUE = 0,
		CUP,
		SUPER,
		TOUR,
		NUM
	}

	[SerializeField]
	private UISprite spriteHoverImage;
	[SerializeField]
	private GameObject[] Items;

	/// <summary>
	/// Guards Update's one-time setup and is cleared in Awake, so a reused object sets itself up
	/// again after it is created.
	/// </summary>
	bool bLoaded;
	E_TYPE leagueType;

	bool bDragStart;
	/// <summary>
	/// Set by OnDrag so that OnClick swallows the click that ends a drag, once.
	/// </summary>
	bool bIsDragClick;
	Vector2 dragStartPosition;
	Vector2 dragEndPosition;
	/// <summary>
	/// The container's local position at press time; OnDrag adds the finger offset to it.
	/// </summary>
	Vector3 objPosition;





	void Awake()
	{
		bLoaded = false;
	}

	/// <summary>
	/// _InitData reads leagueType as it stands, and only Update assigns it, so before Update has
	/// run the coroutine sees the default LEAGUE.
	/// </summary>
	void InitData()
	{
		StartCoroutine ("_InitData");
	}


	void Update()
	{
		if (!bLoaded) {
			// Polled every frame until the league data sets fInit.
			bLoaded = Singleton<UserManager>.UniqueInstance.LeagueInfo.fInit;

			if (bLoaded) {
				// The number Util.GetOnlyNumber returns for the object name is cast to E_TYPE; for
				// example 3 selects TOUR.
				leagueType = (E_TYPE)Util.GetOnlyNumber (gameObject.name);
				if (leagueType == E_TYPE.TOUR) {
					InitItem (E_SUBTYPE.TOUR);
				} else {
					// NOPLAY is shown first, and the Init*Data call below may replace it with a
					// panel that has data.
					InitItem (E_SUBTYPE.NOPLAY);
					if (leagueType == E_TYPE.LEAGUE) {
						InitLeagueData ();
					} else if (leagueType == E_TYPE.CUP) {
						InitCupData ();
					} else if (leagueType == E_TYPE.SUPER) {
						InitSuperLeagueData ();
					}
				}

			}

			{
				// This block runs on every frame while bLoaded was false, including the frame it
				// turns true, and asks the widget controller to refresh its localized text.
				LeagueWidget_UI_Controller ui = FindObjectOfType (typeof(LeagueWidget_UI_Controller)) as LeagueWidget_UI_Controller;
				if (ui != null) {
					ui.SendMessage ("TextLocalize");
				}
			}

		}
	}
	IEnumerator _InitData()
	{
		if (leagueType == E_TYPE.TOUR) {
			InitItem (E_SUBTYPE.TOUR);
		} else {
			InitItem (E_SUBTYPE.NOPLAY);
			// Waits in 0.1 second steps until the data is loaded, then picks the panel once and
			// leaves.
			while (true) {
				if (!Singleton<UserManager>.UniqueInstance.LeagueInfo.fInit) {
					yield return new WaitForSeconds (0.1f);
					continue;
				}

				if (leagueType == E_TYPE.LEAGUE) {
					InitLeagueData ();
				} else if (leagueType == E_TYPE.CUP) {
					InitCupData ();
				} else if (leagueType == E_TYPE.SUPER) {
					InitSuperLeagueData ();
				}
				break;
			}
		}
	}
	void InitLeagueData()
	{
		E_SUBTYPE eSubType = E_SUBTYPE.NOPLAY;

		SimpleUserInfo myUserInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo.GetMySimpleUserInfo (Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
		// When there is no user info or the play count is zero, the panel stays at NOPLAY.
		if ( myUserInfo != null && myUserInfo.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.PLAY_COUNT) > 0 ) {
			eSubType = E_SUBTYPE.NORMAL;
		}

		InitItem (eSubType);
	}

	void InitCupData()
	{
		E_SUBTYPE eSubType = E_SUBTYPE.NOPLAY;

		SimpleUserInfo myUserInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo.GetMySimpleUserInfo (Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);
		if ( myUserInfo != null && myUserInfo.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_CUP, SimpleUserInfo.E_DATA_TYPE.PLAY_COUNT) > 0 ) {
			eSubType = E_SUBTYPE.TOURNAMENT;
		}

		InitItem (eSubType);
	}

	void InitSuperLeagueData()
	{
		E_SUBTYPE eSubType = E_SUBTYPE.NOPLAY;

		SimpleUserInfo myUserInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo.GetMySimpleUserInfo(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
		if ( myUserInfo != null && myUserInfo.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, SimpleUserInfo.E_DATA_TYPE.PLAY_COUNT) > 0 ) {
			int nCurRound = Singleton<UserManager>.UniqueInstance.LeagueInfo.GetLastRound(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, false);

			// The last round played is mapped to a match stage; stages at or past TOP16 in enum
			// order use the knockout panel, and earlier rounds use NORMAL.
			Constant.CHAMPS_MATCH_TYPE eRoundType = LeagueChampsMatchController.GetRoundTypeByRound( (ushort)nCurRound);

			eSubType = E_SUBTYPE.NORMAL;
			if(eRoundType >= Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_TOP16)
				eSubType = E_SUBTYPE.TOURNAMENT;
		}


		InitItem (eSubType);
	}
	void InitTour()
	{
		E_SUBTYPE eSubType = E_SUBTYPE.TOUR;

		InitItem (eSubType);
	}

	void InitItem( E_SUBTYPE _eSubType )
	{
		// Only the child at the subtype index stays active; Items must be longer than that index,
		// or the indexing below throws.
		for( int i = 0; i < Items.Length; ++i )
		{
			Items[i].SetActive( i == (int)_eSubType );
		}

		// DontRequireReceiver lets a panel that has no SetData method be shown without an error.
		Items[(int)_eSubType].SendMessage( "SetData", (Constant.LEAGUE_TYPE)leagueType, SendMessageOptions.DontRequireReceiver );
	}

	void OnClick()
	{
		// A release that follows a drag only clears the flag and does not navigate.
		if (bIsDragClick) {
			bIsDragClick = false;
			return;
		}
		spriteHoverImage.gameObject.SetActive (true);

		F1Logger.Logger.Log(string.Format("[LeagueWidget_UI_ItemController::OnClick] name[{0}] leagueType[{1}]", gameObject.name, leagueType));

		if (leagueType == E_TYPE.TOUR) {
			UtilObject.UniqueInstance.CheckChangeInformation( "Tour" );
		}else{
			// The tab index is the numeric league type, so for example CUP opens tab 1.
			Singleton<UserManager>.UniqueInstance.PvpInfo.nStartTabIndex = (int)leagueType;
			UtilObject.UniqueInstance.CheckChangeInformation( "Prize" );
		}
	}



	void OnPress(bool state)
	{
		if (state) {
			if (!bDragStart) {
				LeagueWidget_UI_Controller ui = FindObjectOfType(typeof(LeagueWidget_UI_Controller)) as LeagueWidget_UI_Controller;
				// Pausing keeps the automatic rolling from moving the container while the finger
				// drags it.
				ui.rollingController.Pause = true;

				bDragStart = true;
				dragStartPosition = UICamera.currentTouch.pos;
				dragEndPosition = dragStartPosition;
				objPosition = ui.rollingController.transform.localPosition;
			}
		} else {
			if (bDragStart) {

				LeagueWidget_UI_Controller ui = FindObjectOfType(typeof(LeagueWidget_UI_Controller)) as LeagueWidget_UI_Controller;
				if (ui != null) {

					// dragEndPosition starts at the press point and is updated in OnDrag, so a
					// press with no drag gives zero length.
					float interval = dragEndPosition.x - dragStartPosition.x;

					// The threshold is a quarter of the width. With a width of 400, a drag of -150
					// moves LEFT_DOWN, while a drag of -60 passes the opposite direction,
					// RIGHT_UP, with the extra true argument.
					if (Mathf.Abs (interval) > ui.rollingController.Width * 0.25f) {
						ui.OnClickMoveItem ( interval < 0 ? RollingObject_UI_Controller.E_DIRECTION.LEFT_DOWN : RollingObject_UI_Controller.E_DIRECTION.RIGHT_UP );
					} else {
						ui.OnClickMoveItem ( interval < 0 ? RollingObject_UI_Controller.E_DIRECTION.RIGHT_UP : RollingObject_UI_Controller.E_DIRECTION.LEFT_DOWN, true );
					}

					ui.rollingController.Pause = false;
				}

				// Cleared even when no controller is found, so the next press can start a drag.
				bDragStart = false;
			}
			return;	
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (bDragStart) {
			bIsDragClick = true;
			dragEndPosition = UICamera.currentTouch.pos;

			LeagueWidget_UI_Controller ui = FindObjectOfType(typeof(LeagueWidget_UI_Controller)) as LeagueWidget_UI_Controller;
			// Only x follows the finger: the stored x plus the current x minus the start x. Y and
			// z stay where they were at the press.
			ui.rollingController.transform.localPosition = new Vector3 (objPosition.x + dragEndPosition.x - dragStartPosition.x, objPosition.y, objPosition.z);
		}
	}
}
