/*
 * Maps cup stages to their round numbers and back, picks a stage's label string ID, and refreshes
 * the cup match list for a chosen stage. OnChangeData sorts the league's cup matches and turns the
 * stage into its two leg rounds. It then has the my-team and other-team RankingTodayItem lists
 * rebuild for those rounds. Each list is shown only if it produced children, with a no-match text
 * shown when both are empty.
 */
using System;
using UnityEngine;


public class LeagueCupMatchController : MonoBehaviour 
{
    public GameObject GrayBackMine;
    public GameObject GrayBackOther;
    public GameObject goGrid;
    public UIScrollBar scrollBar;
    public GameObject NoMatchTextObject;

    public Constant.CUP_MATCH_TYPE CurrentRoundType = Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_PRELIMINARY;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {

    }

    public void OnChangeData(byte nCurrentRound)
    {
        // The byte is cast straight to a stage value; it is not passed through
        // GetRoundTypeByRound.
        CurrentRoundType = (Constant.CUP_MATCH_TYPE)nCurrentRound;
        LeagueInfo info = Singleton<UserManager>.UniqueInstance.LeagueInfo;
        info.m_lLeagueCup.Sort();

        // -1 stays for any round the stage lacks: the final's second round, or both rounds when
        // the stage is not in GetRoundByType's switch.
        int nRound1 = -1;
        int nRound2 = -1;

        GetRoundByType(CurrentRoundType, ref nRound1, ref nRound2);

        RankingTodayItem _MyTeamMatch = GrayBackMine.GetComponent<RankingTodayItem>();
        _MyTeamMatch.OnUpdateData(nRound1, nRound2);

        // Visibility depends on how many child objects sit under each list's ParentObject after
        // OnUpdateData.
        int nTotalCountMy = _MyTeamMatch.ParentObject.transform.childCount;

        if (nTotalCountMy == 0)
        {
            _MyTeamMatch.gameObject.SetActive(false);
        }
        else
        {
            _MyTeamMatch.gameObject.SetActive(true);
        }

        RankingTodayItem _OtherTeamMatch = GrayBackOther.GetComponent<RankingTodayItem>();
        _OtherTeamMatch.OnUpdateData(nRound1, nRound2);

        int nTotalCountOther = _OtherTeamMatch.ParentObject.transform.childCount;

        if (nTotalCountOther == 0)
        {
            _OtherTeamMatch.gameObject.SetActive(false);
        }
        else
        {
            _OtherTeamMatch.gameObject.SetActive(true);
        }

        // With both lists empty, this whole object is hidden and the no-match text is shown in its
        // place.
        if (nTotalCountMy == 0 && nTotalCountOther == 0)
        {
            gameObject.SetActive(false);
            NoMatchTextObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(true);
            NoMatchTextObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each stage spans two consecutive rounds, the first and second leg, starting at 0 for the
    /// preliminary stage; the final has only round 12. A stage not listed leaves both refs
    /// unchanged.
    /// </summary>
    public static void GetRoundByType(Constant.CUP_MATCH_TYPE eType, ref int nRound1, ref int nRound2)
    {
        switch (eType)
        {
            case Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_PRELIMINARY:
                nRound1 = 0;
                nRound2 = 1;
                break;

            case Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_QUALIFICATION:
                nRound1 = 2;
                nRound2 = 3;
                break;

            case Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_PLAYOFF:
                nRound1 = 4;
                nRound2 = 5;
                break;

            case Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_TOP16:
                nRound1 = 6;
                nRound2 = 7;
                break;

            case Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_TOP8:
                nRound1 = 8;
                nRound2 = 9;
                break;

            case Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_SEMIFINAL:
                nRound1 = 10;
                nRound2 = 11;
                break;

            case Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_FINAL:
                nRound1 = 12;
                nRound2 = -1;
                break;
        }
    }

    /// <summary>
    /// This is the inverse of GetRoundByType: rounds 0–12 map to their stage (for example, 9 gives
    /// TOP8), and any other value gives NONE.
    /// </summary>
    public static Constant.CUP_MATCH_TYPE GetRoundTypeByRound(ushort nRound)
    {
        switch (nRound)
        {
            case 0: case 1:
                return Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_PRELIMINARY;
            case 2: case 3:
                return Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_QUALIFICATION;
            case 4: case 5:
                return Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_PLAYOFF;
            case 6: case 7:
                return Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_TOP16;
            case 8: case 9:
                return Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_TOP8;
            case 10: case 11:
                return Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_SEMIFINAL;
            case 12:
                return Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_FINAL;
            default:
                return Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_NONE;
        }
    }

    public static int GetStringId(Constant.CUP_MATCH_TYPE _eType)
    {
        // The stage's integer value indexes the table. Entry 0, and any value that Util.IsInside
        // rejects, gives 0.
        if (Util.IsInside((int)_eType, 0, 7))
        {
            int[] nStringIdList = { 0, 150004, 150005, 150006, 150007, 150008, 150009, 150010 };
            return nStringIdList[(int)_eType];
        }

        return 0;
    }
}
