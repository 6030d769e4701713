/*
 * Drives the parts of one schedule row. MoScheduleCenter shows the score and a result-coloured
 * background and checks each frame whether the user's own match is live. On click, it either
 * enters the match scene or hands the match to a delegate. MoScheduleLeagueTime shows the league
 * icon and forwards a day index to a focus delegate. MoScheduleUserInfo shows a team name, loads
 * the emblem and flag after a short delay while the row is active, and cancels those loads when
 * the row is disabled.
 */
using UnityEngine;
using System.Collections;

public class MoScheduleCenter : MonoBehaviour
{
    public UIImageButton bg;
    public GameObject score;
    public UILabel scoreLabelL;
    public UILabel scoreLabelR;
    [SerializeField] UILabel scorePKLabelL;
    [SerializeField] UILabel scorePKLabelR;
    public UISprite spriteWatch;

    [SerializeField] UIEventListener eventListener;
    private SingleLeague league;
    System.Action<SingleLeague> matchClickDeleate;
    
    void Awake()
    {
        eventListener.onClick = OnClick;
    }

    public void Set(SingleLeague league, int myCSN, System.Action<SingleLeague> _clickDelegate)
    {
        this.league = league;
        matchClickDeleate = _clickDelegate;

        // Unfinished matches keep this neutral sprite. Finished matches get a win, draw or loss
        // sprite when the user played, or pvp_list_score1 when the user did not.
        string spriteName = "pvp_list_score";
        if (league.eMatchState == MATCHSTATE.MATCH_FINISHED)
        {
            scoreLabelL.text = league.nHomeGoal.ToString();
            scoreLabelR.text = league.nAwayGoal.ToString();

            if (league.homeUser.nCSN == myCSN || league.awayUser.nCSN == myCSN)
            {
                // GetResult is asked from the user's side, with true meaning the user is the home
                // side.
                SingleLeague.E_RESULT result = league.GetResult(league.homeUser.nCSN == myCSN);
                if (result == SingleLeague.E_RESULT.WIN)
                    spriteName = "pvp_list_score_w";
                else if (result == SingleLeague.E_RESULT.DRAW)
                    spriteName = "pvp_list_score_d";
                else
                    spriteName = "pvp_list_score_l";
            }
            else
                spriteName = "pvp_list_score1";
        }

        // The penalty labels are switched off first and switched on again only when the match
        // has penalty goals.
        scorePKLabelL.gameObject.SetActive (false);
        scorePKLabelR.gameObject.SetActive (false);
        if (league.nHomePKGoal != 0 || league.nAwayPKGoal != 0) {
            scorePKLabelL.gameObject.SetActive (true);
            scorePKLabelR.gameObject.SetActive (true);
            scorePKLabelL.text = "(" + league.nHomePKGoal + ")";
            scorePKLabelR.text = "(" + league.nAwayPKGoal + ")";   
        }
         
        bg.normalSprite = spriteName;
        bg.hoverSprite = spriteName;
        // The pressed state uses the same sprite name with a _c suffix, e.g. pvp_list_score_w_c.
        bg.pressedSprite = spriteName + "_c";
        bg.UpdateImage();

        score.gameObject.SetActive(league.eMatchState == MATCHSTATE.MATCH_FINISHED);
    }

    private void Update()
    {
        // Set has not run yet, so there is no match to check.
        if (league == null)
            return;

        int csn = Singleton<UserManager>.UniqueInstance.UserInfo.CSN;
        spriteWatch.gameObject.SetActive((league.homeUser.nCSN == csn || league.awayUser.nCSN == csn) && league.IsPlaying());
    }

    void OnClick(GameObject _go)
    {
        // A live match takes the user into the Match scene, with the PvE stage state reset,
        // instead of calling the delegate.
        if (league.IsPlaying())
        {
            Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_NONE;
            Util.LoadLevel("Match");
            return;
        }

        if (matchClickDeleate == null)
            return;
      
        matchClickDeleate(league);
    }
}

public class MoScheduleLeagueTime : MonoBehaviour
{
    public UILabel labelTime;
    public UIImageButton imgTimeButton;
    public UISprite leagueIcon;
    
    public System.Action<int> FocusDelegate;

    private int iNum;

    public int Days
    {
        set { iNum = value; }
    }

    private void SetCalenderFocus()
    {
        if (FocusDelegate != null)
            FocusDelegate(iNum);
    }

    public void SetLeagueIcon( Constant.LEAGUE_TYPE type )
    {
        // Types not listed here leave the previous icon in place.
        switch( type )
        {
                case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:
                        leagueIcon.spriteName = "i_league"; break;
                case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:
                        leagueIcon.spriteName = "i_super"; break;
                case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:
                        leagueIcon.spriteName = "i_cup"; break;
                case Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND:
                        leagueIcon.spriteName = "i_friend"; break;
        }
    }
}

public class MoScheduleUserInfo : ScheduleUserInfo
{
    public UITexture teamEmblem;
    public MoFlagUi moFlagUi;

    private bool isValid = false;
    private int flagId = 0;
    private int emblemdId = 0;
    private IDlcRequest emblemRequest = null;

    private int nTotalMatchCnt;

    public void Set( SimpleUserInfo userInfo, int _matchCnt = 0 )
    {
        nTotalMatchCnt = _matchCnt;

        labelTeamName.ShortenText(userInfo.strTeamName,"...");
        nScheduleCSN = userInfo.nCSN;

        isValid = true;
        flagId = (int)userInfo.nCountry;
        emblemdId = (int)userInfo.nTeamEmblem;
        moFlagUi.uiTexture.gameObject.SetActive (false);
        teamEmblem.gameObject.SetActive (false);
        // Unity cannot start coroutines on an inactive object, so an inactive row waits for
        // OnEnable to load the emblem and flag.
        if( NGUITools.GetActive(this.gameObject) )
        {
            StartCoroutine("_LazySetDlcUi");
        }
    }

    public override void SetLogoImage(uint nValue)
    {
        teamEmblem.gameObject.SetActive(false);
        emblemRequest = SmallEmblemUi.Build(teamEmblem, (int)nValue, null);
    }

    void _SetDlcUi()
    {
        if( isValid )
        {
            SetLogoImage((uint)emblemdId);
            moFlagUi.uiTexture.gameObject.SetActive (false);
            moFlagUi.id = flagId;
        }
    }

    IEnumerator _LazySetDlcUi()
    {
        // Each row is delayed by one millisecond per counted match; for example, 40 matches give
        // 0.04 s.
        float delayTime = nTotalMatchCnt * 0.001f;
        yield return new WaitForSeconds(delayTime);
        _SetDlcUi();
    }

    void OnEnable()
    {
        // isValid is set only by Set, so enabling a row that was never filled loads nothing.
        if(isValid)
            StartCoroutine("_LazySetDlcUi");
    }
    void OnDisable()
    {
        moFlagUi.Cancle();
        moFlagUi.Reset();

        // The emblem texture is destroyed through TextureCache only when a request was made. The
        // texture is then cleared, so a later load starts from an empty emblem.
        if( emblemRequest != null )
        {
            emblemRequest.Cancle();
            TextureCache.Destroy(teamEmblem.mainTexture);
            teamEmblem.mainTexture = null;
            teamEmblem.gameObject.SetActive(false);
       }
    }
}
