/*
 * Header of a rolling league widget. Update counts down while rollingController is not paused and
 * rolls left-down at zero. OnClickMoveItem resets the countdown and calls
 * rollingController.Rolling. Unless bReset is set, it also steps curType forward or back and
 * rewrites the title and icon through TextLocalize, which reads the last round per league type
 * from LeagueInfo.
 */
using UnityEngine;

public class LeagueWidget_UI_Controller : MonoBehaviour {
	const float rollingTime = 4.0f;

	[SerializeField]
	public RollingObject_UI_Controller rollingController;
	[SerializeField]
	private UILabel		labelTitle;
	[SerializeField]
	private UISprite	spriteLeagueType;
	private LeagueWidget_UI_ItemController.E_TYPE curType = LeagueWidget_UI_ItemController.E_TYPE.LEAGUE;

	private bool fMouseOver = false;
	private float remainRollingTIme = rollingTime;
	
	// Use this for initialization
	void Start () {
		// 4 − 1.1 = 2.9 s, so the first roll comes sooner than the later 4 s intervals.
		remainRollingTIme = rollingTime-1.1f;
		TextLocalize();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(rollingController.Pause == false)
		{
			// While paused the remaining time is held, not reset.
			remainRollingTIme -= Time.deltaTime;
			if(remainRollingTIme < 0)
			{
				OnClickMoveItem(RollingObject_UI_Controller.E_DIRECTION.LEFT_DOWN);				
			}
		}
	}
	void OnHover(bool _isOver)
	{
		fMouseOver = _isOver;
	}
	public void OnClickMoveItem( RollingObject_UI_Controller.E_DIRECTION _eDirection)
	{
		OnClickMoveItem(_eDirection, false);
	}
	public void OnClickMoveItem( RollingObject_UI_Controller.E_DIRECTION _eDirection, bool bReset)
	{
		// Reset on every call, so a manual click also restarts the full 4 s interval.
		remainRollingTIme = rollingTime;
		
		rollingController.Rolling(_eDirection, bReset);
		if(bReset == false)
		{
			if( _eDirection == RollingObject_UI_Controller.E_DIRECTION.LEFT_DOWN)
			{
				// LEFT_DOWN steps forward and RIGHT_UP steps back, wrapped by Util.CircleIndex
				// with bounds 0 and 3. TextLocalize handles four types.
				curType = (LeagueWidget_UI_ItemController.E_TYPE)Util.CircleIndex((int)curType + 1, 0, 3);
			}
			else if( _eDirection == RollingObject_UI_Controller.E_DIRECTION.RIGHT_UP)
			{
				curType = (LeagueWidget_UI_ItemController.E_TYPE) Util.CircleIndex((int)curType - 1, 0, 3);
			}

			TextLocalize();
		}
	}
	
	void TextLocalize()
	{
		if(curType == LeagueWidget_UI_ItemController.E_TYPE.LEAGUE)
		{
			int lastRound = UserManager.UniqueInstance.LeagueInfo.GetLastRound(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
			string showLeague = StringTable.UniqueInstance.GetString(40010);
			// Shows the next round, for example last round 5 is shown as 6. The number is colored
			// with the [FFD500]…[-] label markup.
			labelTitle.text = string.Format("{0} - [FFD500]{1}[-] {2}", showLeague, lastRound+1, StringTable.UniqueInstance.GetString(40022));
		}
		else if( curType == LeagueWidget_UI_ItemController.E_TYPE.CUP)
		{
			int lastRound = UserManager.UniqueInstance.LeagueInfo.GetLastRound(Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);
			// Cup and super titles map the last round to a round type, then to that type's string
			// id.
			Constant.CUP_MATCH_TYPE roundType = LeagueCupMatchController.GetRoundTypeByRound((ushort)lastRound);
			int nStringId = LeagueCupMatchController.GetStringId(roundType);
			string showLeague = StringTable.UniqueInstance.GetString(40011);
			labelTitle.text = string.Format("{0} - [FFD500]{1}[-]", showLeague, StringTable.UniqueInstance.GetString(nStringId));
		}

		else if( curType == LeagueWidget_UI_ItemController.E_TYPE.SUPER)
		{
			int lastRound = UserManager.UniqueInstance.LeagueInfo.GetLastRound(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
			Constant.CHAMPS_MATCH_TYPE roundType = LeagueChampsMatchController.GetRoundTypeByRound((ushort)lastRound);
			int nStringId = LeagueChampsMatchController.GetStringId(roundType);
			string showLeague = StringTable.UniqueInstance.GetString(40012);
			labelTitle.text = string.Format("{0} - [FFD500]{1}[-]", showLeague, StringTable.UniqueInstance.GetString(nStringId));
		}
		else if( curType == LeagueWidget_UI_ItemController.E_TYPE.TOUR)
		{
			int nStringId = 40013;
			labelTitle.text = StringTable.UniqueInstance.GetString(nStringId);
		}
		
		if(curType == LeagueWidget_UI_ItemController.E_TYPE.TOUR)
		{
			spriteLeagueType.gameObject.SetActive(false);
			// Tour has no icon, so the title is moved to x 0.
			labelTitle.gameObject.transform.localPosition = new Vector3(0, labelTitle.gameObject.transform.localPosition.y, labelTitle.gameObject.transform.localPosition.z);
		}
		else
		{
			spriteLeagueType.gameObject.SetActive(true);

			string[] atlasStringArr = { "i_league", "i_cup", "i_super" };
			// The name is picked by the numeric value of curType, which must be 0, 1 or 2 here;
			// the tour type never reaches this branch.
			spriteLeagueType.spriteName = atlasStringArr[(int)curType];

			// Example: label width 200 at scale 1 and icon scale 30 give icon x −(200+5)/2 =
			// −102.5 and title x (30+5)/2 = 17.5. The icon sits left of center by half the title
			// width, and the title sits right by half the icon width.
			float sizeX = labelTitle.relativeSize.x * labelTitle.transform.localScale.x;
			spriteLeagueType.gameObject.transform.localPosition = new Vector3((sizeX+5)*-0.5f, spriteLeagueType.gameObject.transform.localPosition.y, spriteLeagueType.gameObject.transform.localPosition.z);
			labelTitle.gameObject.transform.localPosition = new Vector3((spriteLeagueType.gameObject.transform.localScale.x + 5)*0.5f, labelTitle.gameObject.transform.localPosition.y, labelTitle.gameObject.transform.localPosition.z);
			 
		}
	}
}
