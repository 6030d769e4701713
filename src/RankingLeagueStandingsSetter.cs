/*
 * Fills one row of the league standings table and handles its hover, press and click. DateSet
 * takes the row's manager info, or null for an empty row. It sets the rank badge, movement arrow,
 * emblem, normal-league stats and their tooltips, colours the signed-in user's row and passes the
 * info to the row's form controller. The hover and press handlers only change the highlight
 * sprite. OnUpdateFormBackground and OnChangeOriginForm are named like the form controller's
 * messages and forward them back to it.
 */
using UnityEngine;

public class RankingLeagueStandingsSetter : MonoBehaviour
{
    /// <summary>
    /// 순위
    /// </summary>
    public UISprite BeforeAfterDiffArrowSprite;

    /// <summary>
    /// 디비에서 가져온 성적을 계산하여 UI 에 출력
    /// </summary>
    public UILabel BeforeAfterDiffLabel;

    /// <summary>
    /// 국기
    /// </summary>
    public UISprite FlagSprite;

    /// <summary>
    /// 팀명
    /// </summary>
    public UILabel TeamNameLabel;
	
	/// <summary>
    /// 경기수
    /// </summary>
    public UILabel PlayCountLabel;

    /// <summary>
    /// 승
    /// </summary>
    public UILabel WinCountLabel;

    /// <summary>
    /// 무
    /// </summary>
    public UILabel DrawCountLabel;

    /// <summary>
    /// 패
    /// </summary>
    public UILabel LoseCountLabel;

    /// <summary>
    /// 득실
    /// </summary>
    public UILabel GoalDiffCountLabel;

    /// <summary>
    /// 실점
    /// </summary>
    public UILabel GoalAllowCountLabel;

    /// <summary>
    /// 득점
    /// </summary>
    public UILabel GoalFieldCountLabel;

    /// <summary>
    /// 승점
    /// </summary>
    public UILabel WinPointsLabel;
	
    public RankingLeagueStandingsFormController FormController = null;
	
	/// <summary>
	/// Its fillAmount acts as the highlight switch: 1 shows it and 0 hides it.
	/// </summary>
	public UISprite SpriteHoverImage = null;

	// 매니저 정보
	public int nCSN = 0;
	
	/// <summary>
	/// The rank shown by this row; DateSet reads it for the label and badge but never changes it.
	/// </summary>
	public int nRank = 1;
	public UILabel labelRank = null;
	public UISprite spriteRankBack = null;
	
	/// <summary>
	/// ArrowBasePos is captured on the first DateSet with data, so the steady case's shift can be
	/// undone on each later call.
	/// </summary>
	private bool bArrowPosSaved = false;
	private Vector3 ArrowBasePos;
	private Color[] DefaultLabelColors = null;
	
	/// <summary>
	/// Captures the nine labels' colours on the first call and restores them on every call, so a
	/// reused row loses an earlier yellow highlight. The first call must happen while the labels
	/// still hold their default colours, which DateSet ensures by calling this before it colours
	/// anything.
	/// </summary>
	void RestoreLabelColors()
	{
		UILabel[] labels = { TeamNameLabel, PlayCountLabel, WinCountLabel, DrawCountLabel, LoseCountLabel, GoalDiffCountLabel, GoalAllowCountLabel, GoalFieldCountLabel, WinPointsLabel };
		if (DefaultLabelColors == null)
		{
			DefaultLabelColors = new Color[labels.Length];
			for (int i = 0; i < labels.Length; i++)
				DefaultLabelColors[i] = labels[i].color;
		}
		for (int i = 0; i < labels.Length; i++)
			labels[i].color = DefaultLabelColors[i];
	}
    // Use this for initialization
    void Start ()
	{
	}
    
    // Update is called once per frame
    void Update ()
	{
	}
	
	/// <summary>
	/// Used on hover exit, on press release and at the start of DateSet; the press handler switches
	/// to the "_c" sprite, so this also restores the normal sprite.
	/// </summary>
	void ResetHoverImage()
	{
		SpriteHoverImage.fillAmount = 0f;
		SpriteHoverImage.spriteName = "standings_list_r";
	}
	
	void OnHover(bool IsOver)
	{
		if (IsOver == true)
		{
			SpriteHoverImage.fillAmount = 1f;
		}
		else
		{
			ResetHoverImage();		
		}		
	}
	
	/// <summary>
	/// Releasing clears the highlight even if the pointer is still over the row.
	/// </summary>
	public void OnPress(bool isPressed)
	{
		if (isPressed == true)
		{
			SpriteHoverImage.fillAmount = 1f;
			SpriteHoverImage.spriteName = "standings_list_c";
		}
		else
		{
			ResetHoverImage();		
		}		
	}
	
	public void OnClick()
	{
		SpriteHoverImage.fillAmount = 0f;
		SpriteHoverImage.spriteName = "standings_list_r";
		// Sent by name to every component on this row's object, with the CSN from the last DateSet
		// that had data.
		gameObject.SendMessage("SendMgrInfoPacket", nCSN );
	}

    /// <summary>
    /// 해당 셋터의 점수 정보 세팅
    /// </summary>
    /// <param name="Data"></param>
    public void DateSet(SimpleUserInfo Data)
	{
		ResetHoverImage();
	
		labelRank.text = nRank + "";
		
		// Ranks 1-4 and 5-8 get their own badges; everything else, including 0 or negative ranks,
		// gets the third, e.g. rank 6 gives "i_rank2".
		if( nRank >= 1 && nRank <= 4 )
			spriteRankBack.spriteName = "i_rank1";
		else if( nRank >= 5 && nRank <= 8 )
			spriteRankBack.spriteName = "i_rank2";
		else 
			spriteRankBack.spriteName = "i_rank3";
		
		// An empty row blanks all texts and sprites, gives each tooltip "0" and hands the form
		// controller an empty info.
		if (Data == null)
		{
			BeforeAfterDiffArrowSprite.spriteName = string.Empty;
			BeforeAfterDiffLabel.text = string.Empty;
			FlagSprite.spriteName = string.Empty;
			TeamNameLabel.text = string.Empty;
			PlayCountLabel.text = string.Empty;
			WinCountLabel.text = string.Empty;
			DrawCountLabel.text = string.Empty;
			LoseCountLabel.text = string.Empty;
			GoalDiffCountLabel.text = string.Empty;
			GoalAllowCountLabel.text = string.Empty;
			GoalFieldCountLabel.text = string.Empty;
			WinPointsLabel.text = string.Empty;
			
			PlayCountLabel.gameObject.SendMessage("SetTooltipData", "0", SendMessageOptions.DontRequireReceiver);
			WinCountLabel.gameObject.SendMessage("SetTooltipData", "0", SendMessageOptions.DontRequireReceiver);
			DrawCountLabel.gameObject.SendMessage("SetTooltipData", "0", SendMessageOptions.DontRequireReceiver);
			LoseCountLabel.gameObject.SendMessage("SetTooltipData", "0", SendMessageOptions.DontRequireReceiver);
			GoalDiffCountLabel.gameObject.SendMessage("SetTooltipData", "0", SendMessageOptions.DontRequireReceiver);
			GoalAllowCountLabel.gameObject.SendMessage("SetTooltipData", "0", SendMessageOptions.DontRequireReceiver);
			GoalFieldCountLabel.gameObject.SendMessage("SetTooltipData", "0", SendMessageOptions.DontRequireReceiver);
			WinPointsLabel.gameObject.SendMessage("SetTooltipData", "0", SendMessageOptions.DontRequireReceiver);
			FormController.UpdateFormData(new SimpleUserInfo());
		}
		else
		{
			UserInfo myInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
			nCSN = Data.nCSN;

			// Restoring the saved position on each call keeps the steady shift from piling up,
			// e.g. base x 100 becomes 105 when steady, and the next call starts again from 100
			// rather than 105.
			if (bArrowPosSaved == false)
			{
				ArrowBasePos = BeforeAfterDiffArrowSprite.transform.localPosition;
				bArrowPosSaved = true;
			}
			BeforeAfterDiffArrowSprite.transform.localPosition = ArrowBasePos;
		
			uint emblem = Data.nTeamEmblem;
			// An emblem of 0 is shown as emblem 1.
			if (emblem == 0)
			{
				emblem = 1;
			}
			string emblemstr = Singleton<ShopManager>.UniqueInstance.GetJerseyIconName(ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, (int)emblem);
			FlagSprite.spriteName = string.Format("emblem{0}_ss", emblemstr);
			// Movement and every stat below are always read for the normal league type. A rise
			// shows red text and a drop shows blue text, each with the rank change; neither case
			// shows the steady arrow with no text.
			if (Data.IsRankUp(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL) == true)
			{
				BeforeAfterDiffArrowSprite.spriteName = "i_up";
				BeforeAfterDiffLabel.text = string.Empty + Data.GetDeltaRank(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
				BeforeAfterDiffLabel.color = new Color(1.0f, 0.0f, 0.0f);
			}
			else if (Data.IsRankDown(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL) == true)
			{
				BeforeAfterDiffArrowSprite.spriteName = "i_down";
				BeforeAfterDiffLabel.text = string.Empty + Data.GetDeltaRank(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
				BeforeAfterDiffLabel.color = new Color(0.0f, 135.0f / 255.0f, 1.0f);
			}
			else
			{
				Vector3 pos = BeforeAfterDiffArrowSprite.transform.localPosition;
                // add 5 to move right to fit UP, DOWN sprite image
				pos.x += 5;
				BeforeAfterDiffArrowSprite.transform.localPosition = pos;
				BeforeAfterDiffArrowSprite.spriteName = "i_steady";
				// 데이터가 없으니 그냥 비우네
				BeforeAfterDiffLabel.text = string.Empty;
			}
			// Resizes the arrow to the chosen sprite's native size.
			BeforeAfterDiffArrowSprite.MakePixelPerfect();
			
			TeamNameLabel.text = Data.strTeamName;
			PlayCountLabel.text = string.Empty + Data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.PLAY_COUNT);
			WinCountLabel.text = string.Empty + Data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.WIN_COUNT);
			DrawCountLabel.text = string.Empty + Data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.DRAW_COUNT);
			LoseCountLabel.text = string.Empty + Data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.LOSE_COUNT);
			GoalDiffCountLabel.text = string.Empty + Data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.GOAL_DIFF_COUNT);
			GoalAllowCountLabel.text = string.Empty + Data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.GOAL_ALLOW_COUNT);
			GoalFieldCountLabel.text = string.Empty + Data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.GOAL_FIELD_COUNT);
			WinPointsLabel.text = string.Empty + Data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.WIN_POINT);
			
			// Tooltips get the same text as the labels; DontRequireReceiver lets a label without a
			// tooltip component ignore the message.
			PlayCountLabel.gameObject.SendMessage("SetTooltipData", PlayCountLabel.text, SendMessageOptions.DontRequireReceiver);
			WinCountLabel.gameObject.SendMessage("SetTooltipData", WinCountLabel.text, SendMessageOptions.DontRequireReceiver);
			DrawCountLabel.gameObject.SendMessage("SetTooltipData", DrawCountLabel.text, SendMessageOptions.DontRequireReceiver);
			LoseCountLabel.gameObject.SendMessage("SetTooltipData", LoseCountLabel.text, SendMessageOptions.DontRequireReceiver);
			GoalDiffCountLabel.gameObject.SendMessage("SetTooltipData", GoalDiffCountLabel.text, SendMessageOptions.DontRequireReceiver);
			GoalAllowCountLabel.gameObject.SendMessage("SetTooltipData", GoalAllowCountLabel.text, SendMessageOptions.DontRequireReceiver);
			GoalFieldCountLabel.gameObject.SendMessage("SetTooltipData", GoalFieldCountLabel.text, SendMessageOptions.DontRequireReceiver);
			WinPointsLabel.gameObject.SendMessage("SetTooltipData", WinPointsLabel.text, SendMessageOptions.DontRequireReceiver);
			
			// Only the signed-in user's own row is coloured yellow; other rows get their first colour back.
			RestoreLabelColors();
			if (myInfo.CSN == Data.nCSN)
			{
				TeamNameLabel.color = new Color(1f, 1f, 0f);
				PlayCountLabel.color = new Color(1f, 1f, 0f);
				WinCountLabel.color = new Color(1f, 1f, 0f);
				DrawCountLabel.color = new Color(1f, 1f, 0f);
				LoseCountLabel.color = new Color(1f, 1f, 0f);
				GoalDiffCountLabel.color = new Color(1f, 1f, 0f);
				GoalAllowCountLabel.color = new Color(1f, 1f, 0f);
				GoalFieldCountLabel.color = new Color(1f, 1f, 0f);
				WinPointsLabel.color = new Color(1f, 1f, 0f);
			}
			
			// The form buttons are judged from this row's manager, whose CSN the controller
			// compares with each match.
			FormController.UpdateFormData(Data);
		}
    }

    /// <summary>
    /// Named to match the message the form controller sends on hover; it hands the match straight
    /// back to that controller.
    /// </summary>
    public void OnUpdateFormBackground(SingleLeague Data)
	{
		FormController.OnChangeFormBackground(Data);
	}
	
	public void OnChangeOriginForm()
	{
		FormController.OnChangeOriginForm();
	}
}
