/*
 * Runs a horizontal strip of round buttons for one league type. On the first Update it builds the
 * buttons, works out today's round, centres the strip on it and tells the parent MoMatches to show
 * that round. Centring moves the draggable panel with a SpringPanel, and after a manual drag
 * Recenter snaps to the nearest round inside the drag bounds. enableRecenter blocks that snap
 * while a programmatic move is running, and centeredRound holds the index now in the centre.
 */
using UnityEngine;

public class MoMatchRound : MonoBehaviour 
{
	public Constant.LEAGUE_TYPE leagueType;
	public UIGrid gridObject;
	public GameObject roundBtnPrefab;
	public UIImageButton todayImageBtn;

	UIDraggablePanel dragPanel;
	float centeringStrength = 8f;
	/// <summary>
	/// Zero-based child index of today's button; for cup and champions it is a round-type index
	/// rather than a raw round number.
	/// </summary>
	int todayRound;
	/// <summary>
	/// Inclusive range of child indices that CenteringAtRound and Recenter may centre on.
	/// </summary>
	int dragBoundBeginRound;
	int dragBoundEndRound;

	/// <summary>
	/// False while a CenteringAtRound spring is running, so a drag ending then does not start a
	/// second snap.
	/// </summary>
	bool enableRecenter;
	int centeredRound;

	MoMatches matches;

	delegate string RoundLabel(int round);

	void Awake()
	{
		centeredRound = 0;
		enableRecenter = true;
		dragPanel = GetComponentInChildren<UIDraggablePanel>();
		dragPanel.onDragFinished = OnDragFinished;

		matches = NGUITools.FindInParents<MoMatches>(gameObject);
	}

	/// <summary>
	/// Cleared in Start and set on the first Update, so the rounds are built once, after Awake and
	/// Start have run.
	/// </summary>
	bool mFirstCentering = false;
	void Start()
	{
		mFirstCentering = false;
	}

	void Update()
	{
		if(!mFirstCentering)
		{
			mFirstCentering = true;
			// InitRounds must come first because it sets todayRound and creates the children that
			// CenteringAtRound indexes.
			InitRounds();
			CenteringAtRound(todayRound);
			matches.OnChangeData(todayRound);
		}
	}

    void InitRounds()
	{
		LeagueInfo info = Singleton<UserManager>.UniqueInstance.LeagueInfo;

		int totalRound = 0;
		if(leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
		{
			info.m_lLeagueNormal.Sort();
			todayRound = info.GetLastRound(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, true);
			todayImageBtn.normalSprite = "today_l";
			todayImageBtn.hoverSprite = "today_l";
			todayImageBtn.pressedSprite = "today_l_c";
			// The normal league has 30 buttons, each labelled with its round number.
			totalRound = 30;
			CreateRounds(totalRound, new RoundLabel(RoundLabelLeague));
		}
		else if(leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
		{
			info.m_lLeagueCup.Sort();
            todayRound = info.GetLastRound(Constant.LEAGUE_TYPE.LEAGUETYPE_CUP, true);
			todayImageBtn.normalSprite = "today_c";
			todayImageBtn.hoverSprite = "today_c";
			todayImageBtn.pressedSprite = "today_c_c";
			// The last round is clamped to 12 and converted to a round type, then made zero-based:
			// a round type of 3 gives index 2.
			ushort round = (ushort)todayRound;
			if(round >= 13)
			    round = 12;
			todayRound = (int)LeagueCupMatchController.GetRoundTypeByRound(round) - 1;
			totalRound = 7;
			CreateRounds(totalRound, new RoundLabel(RoundLabelCup));
		}
		else if(leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
		{
            todayRound = info.GetLastRound(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, true);
			todayImageBtn.normalSprite = "today_s";
			todayImageBtn.hoverSprite = "today_s";
			todayImageBtn.pressedSprite = "today_s_c";
			ushort round = (ushort)todayRound;
			if(round >= 13)
			    round = 12;
			todayRound = (int)LeagueChampsMatchController.GetRoundTypeByRound(round) - 1;
			totalRound = 10;
			CreateRounds(totalRound, new RoundLabel(RoundLabelSuperLeague));
		}

		todayImageBtn.UpdateImage();

		// With 30 rounds the bounds are 1..27, with 7 cup rounds 1..4, and with 10 champions
		// rounds 1..7.
		dragBoundBeginRound = 1;																			// 항상 1
		dragBoundEndRound = totalRound - 1 - 2;																// -2는 경계부분이 가려지는 것을 방지하기 위해서
	}

    /// <summary>
    /// Children are named 00, 01 and so on in creation order, and sprite depth falls as i rises, so
    /// earlier buttons draw on top. Only the button whose index equals todayRound starts selected.
    /// </summary>
    void CreateRounds(int totalRound, RoundLabel GetLabel)
	{
		for(int i=0; i < totalRound; i++)
		{
			GameObject item = (GameObject)Instantiate(roundBtnPrefab);
			item.name = i.ToString("D2");
			item.transform.parent = gridObject.transform;

			item.transform.localScale = new Vector3(1f, 1f, 1f);
			item.transform.localPosition = Vector3.zero;
			item.GetComponentInChildren<UISprite>().depth = (totalRound - i);
			item.GetComponentInChildren<UILabel>().text = GetLabel(i);
			
			MoMatchRoundBtn btn = item.GetComponent<MoMatchRoundBtn>();
			// roundRoot must be set before IsSelected, because selecting scans roundRoot's
			// children to deselect the others.
			btn.roundRoot = transform;
			btn.Round = i;
			if(todayRound == i)
			{
				btn.IsSelected = true;
			}
		}
		gridObject.Reposition();
	}

    string RoundLabelLeague(int round)
    {
		// Fills the table format string with the one-based round, so index 0 is shown as round 1.
		return string.Format(Singleton<StringTable>.UniqueInstance.GetString(150021), (round + 1));
    }

    string RoundLabelCup(int round)
    {
		return Singleton<StringTable>.UniqueInstance.GetString(LeagueCupMatchController.GetStringId((Constant.CUP_MATCH_TYPE)(round + 1)));
    }

    string RoundLabelSuperLeague(int round)
    {
        return Singleton<StringTable>.UniqueInstance.GetString(LeagueChampsMatchController.GetStringId((Constant.CHAMPS_MATCH_TYPE)(round + 1)));
    }

	/// <summary>
	/// Returns early if that round is already centred; otherwise it clamps the round into the drag
	/// bounds. With 30 rounds, a request for 0 becomes 1 and a request for 29 becomes 27.
	/// </summary>
	void CenteringAtRound(int round)
	{
		if( centeredRound == round )
			return;

		SetPrevCenterRoundBtnVisible(true);
		enableRecenter = false;

		if(round <= dragBoundBeginRound)
		{
			round = 1;
		}
		else if(round > dragBoundEndRound)
		{
			round = dragBoundEndRound;
		}

		centeredRound = round;

		Transform centerItem = gridObject.transform.GetChild(round);

		// Finds the panel centre in world space: the panel's local position plus the clip offset,
		// transformed through its parent.
		Vector4 cr = dragPanel.panel.clipRange;
		Transform trans = dragPanel.panel.cachedTransform;
		Vector3 vector = trans.localPosition;
		vector.x += cr.x;
		vector.y += cr.y;
		vector = trans.parent.TransformPoint(vector);

		Vector3 a = trans.InverseTransformPoint(centerItem.position);
		Vector3 b = trans.InverseTransformPoint(vector);
		Vector3 reactCenterOffset = a - b;
		reactCenterOffset.y = 0f;						// 선수탭은 Y로 움직이지 않는다.
		// The half-cell shift matches the one Recenter subtracts from the panel centre, so both
		// moves target the same point on a button.
		reactCenterOffset.x += gridObject.cellWidth/2f;

		// When the spring finishes, snapping after drags is allowed again.
		SpringPanel.Begin(dragPanel.gameObject, trans.localPosition - reactCenterOffset, centeringStrength).onFinished = delegate(){ enableRecenter = true; SetPrevCenterRoundBtnVisible(false); };
	}	

	/// <summary>
	/// Called by the draggable panel when a drag ends; nothing happens while this component is
	/// disabled.
	/// </summary>
	void OnDragFinished()
	{
        if (enabled)
	    {
			Recenter();
		}
	}

	/// <summary>
	/// Predicts where the drag would have stopped by subtracting momentum scaled by
	/// momentumAmount*0.1 from the reference point, then clears the momentum. It picks the
	/// in-bounds button nearest that point by squared distance and springs the panel so that button
	/// is centred.
	/// </summary>
	void Recenter()
	{
		if( !enableRecenter )
			return;
		Vector4 cr = dragPanel.panel.clipRange;
		Transform trans = dragPanel.panel.cachedTransform;
		Vector3 vec = trans.localPosition;
		vec.x += cr.x - gridObject.cellWidth/2f;
		vec.y += cr.y;
		vec = trans.parent.TransformPoint(vec);
		Vector3 _toVec = vec - dragPanel.currentMomentum * (dragPanel.momentumAmount * 0.1f);
		dragPanel.currentMomentum = Vector3.zero;
		float dist = float.MaxValue;
		Transform t = null;
		int rIdx = -1;

		// Only indices inside the drag bounds are candidates, so buttons outside the bounds are
		// never picked.
		for( int i = dragBoundBeginRound; i <= dragBoundEndRound; ++i )
		{
			Transform roundItem = gridObject.transform.GetChild(i);
			float d = Vector3.SqrMagnitude(roundItem.position - _toVec);
			if( d < dist )
			{
				dist = d;
				t = roundItem;
				rIdx = i;
			}
		}

		// t stays null only when the bound range holds no index.
		if( t != null )
		{
			centeredRound = rIdx;
			
			// 가운데 정렬에 맞추기 위해 Transform 의 임의축인 벡터를 이용해 Delta로 만든다.
			Vector3 cv = trans.InverseTransformPoint(t.position);
			Vector3 bv = trans.InverseTransformPoint(vec);
			Vector3 offset = cv -bv;
			offset.y = 0f;									// 선수탭은 Y값 작동 하지 않는다.
			
			SpringPanel.Begin(dragPanel.gameObject, trans.localPosition - offset, centeringStrength).onFinished = delegate(){ SetPrevCenterRoundBtnVisible(false); };
		}
	}
	
	void SetPrevCenterRoundBtnVisible(bool visible)
	{
	}

	public void OnRoundBtnPressed()
	{
		SetPrevCenterRoundBtnVisible(true);
	}
	
	/// <summary>
	/// Centring clamps, but the selection uses the unclamped todayRound, so today's button is
	/// selected even when another index is centred.
	/// </summary>
	public void OnMoveToday()
	{
		CenteringAtRound(todayRound);
		gridObject.transform.GetChild(todayRound).GetComponent<MoMatchRoundBtn>().IsSelected = true;
	}
	
	/// <summary>
	/// Steps from the current centre; CenteringAtRound clamps the result into the bounds.
	/// </summary>
	public void OnMoveLeft()
	{
		CenteringAtRound(centeredRound - 1);
	}
	
	public void OnMoveRight()
	{
		CenteringAtRound(centeredRound + 1);	
	}
	
}
