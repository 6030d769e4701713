/*
 * Fills three blocks of match statistics for a player: league, super league (read from
 * leagueStatChamps) and cup. bIsTotal chooses between the nTotal fields and the plain fields for
 * appearances, MOM, goals, assists, cards and rating. The red-card sprites are set from bRYCard in
 * both cases. Each rating is the stored rating sum divided by 10 and then by the appearances.
 */
using UnityEngine;

public class PlayerInformation_ContractStatisticsContoller : MonoBehaviour
{
    /// <summary>
    /// UpdateUI takes its player as a parameter and never reads or writes this field.
    /// </summary>
    public PlayerInfo pInfo;

    public UILabel labelLeagueGameCount;
    public UILabel labelLeagueMVPCount;
    public UILabel labelLeagueScoreCount;
    public UILabel labelLeagueAssistCount;
    public UILabel labelLeagueYellowCardCount;
    public UILabel labelLeagueRedCardCount;
    public UILabel labelLeagueRating;
    public UISprite spriteLeagueRedCard;

    /// <summary>
    /// These labels are filled from leagueStatChamps.
    /// </summary>
    public UILabel labelSuperLeagueGameCount;
    public UILabel labelSuperLeagueMVPCount;
    public UILabel labelSuperLeagueScoreCount;
    public UILabel labelSuperLeagueAssistCount;
    public UILabel labelSuperLeagueYellowCardCount;
    public UILabel labelSuperLeagueRedCardCount;
    public UILabel labelSuperLeagueRating;
    public UISprite spriteSuperLeagueRedCard;

    public UILabel labelCupGameCount;
    public UILabel labelCupMVPCount;
    public UILabel labelCupScoreCount;
    public UILabel labelCupAssistCount;
    public UILabel labelCupYellowCardCount;
    public UILabel labelCupRedCardCount;
    public UILabel labelCupRating;
    public UISprite spriteCupRedCard;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// None of the labels or sprites is null-checked, so every one must be assigned.
    /// </summary>
    public void UpdateUI(PlayerInfo pPlayerInfo, bool bIsTotal)
    {
        if (bIsTotal)
        {
            // Appending an empty string turns each count into its text.
            labelLeagueGameCount.text = pPlayerInfo.leagueStatLeague.nTotalAppearances + "";	// 출장
            labelLeagueMVPCount.text = pPlayerInfo.leagueStatLeague.nTotalMOM + "";				// MVP
            labelLeagueScoreCount.text = pPlayerInfo.leagueStatLeague.nTotalGoal + "";			// 득점
            labelLeagueAssistCount.text = pPlayerInfo.leagueStatLeague.nTotalAssist + "";		// 도움
            labelLeagueYellowCardCount.text = pPlayerInfo.leagueStatLeague.nTotalYellowCard + "";	// 옐로우
            labelLeagueRedCardCount.text = pPlayerInfo.leagueStatLeague.nTotalRedCard + "";	// 레드카드
            // Guards the division: with no appearances the label reads "0.0". E.g. a sum of 720
            // over 10 appearances gives 72 / 10 = 7.2, and the "#.#" format drops a zero integer
            // part, so 0.5 shows as ".5".
            if (pPlayerInfo.leagueStatLeague.nTotalAppearances > 0)
                labelLeagueRating.text = ((pPlayerInfo.leagueStatLeague.nTotalAverageRating / 10.0f) / pPlayerInfo.leagueStatLeague.nTotalAppearances).ToString("#.#");
            else
                labelLeagueRating.text = "0.0";

            labelCupGameCount.text = pPlayerInfo.leagueStatCup.nTotalAppearances + "";	// 출장
            labelCupMVPCount.text = pPlayerInfo.leagueStatCup.nTotalMOM + "";	// MVP
            labelCupScoreCount.text = pPlayerInfo.leagueStatCup.nTotalGoal + "";	// 득점
            labelCupAssistCount.text = pPlayerInfo.leagueStatCup.nTotalAssist + "";	// 도움
            labelCupYellowCardCount.text = pPlayerInfo.leagueStatCup.nTotalYellowCard + "";	// 옐로우
            labelCupRedCardCount.text = pPlayerInfo.leagueStatCup.nTotalRedCard + "";	// 레드카드
            // Cup rating uses the same guarded formula over the cup totals.
            if (pPlayerInfo.leagueStatCup.nTotalAppearances > 0)
                labelCupRating.text = ((pPlayerInfo.leagueStatCup.nTotalAverageRating / 10.0f) / pPlayerInfo.leagueStatCup.nTotalAppearances).ToString("#.#");
            else
                labelCupRating.text = "0.0";

            labelSuperLeagueGameCount.text = pPlayerInfo.leagueStatChamps.nTotalAppearances + "";	// 출장
            labelSuperLeagueMVPCount.text = pPlayerInfo.leagueStatChamps.nTotalMOM + "";	// MVP
            labelSuperLeagueScoreCount.text = pPlayerInfo.leagueStatChamps.nTotalGoal + "";	// 득점
            labelSuperLeagueAssistCount.text = pPlayerInfo.leagueStatChamps.nTotalAssist + "";	// 도움
            labelSuperLeagueYellowCardCount.text = pPlayerInfo.leagueStatChamps.nTotalYellowCard + "";	// 옐로우
            labelSuperLeagueRedCardCount.text = pPlayerInfo.leagueStatChamps.nTotalRedCard + "";	// 레드카드
            // Super league rating uses the same guarded formula over the leagueStatChamps totals.
            if (pPlayerInfo.leagueStatChamps.nTotalAppearances > 0)
                labelSuperLeagueRating.text = ((pPlayerInfo.leagueStatChamps.nTotalAverageRating / 10.0f) / pPlayerInfo.leagueStatChamps.nTotalAppearances).ToString("#.#");
            else
                labelSuperLeagueRating.text = "0.0";
        }
        else
        {
            // Without bIsTotal the same labels show the plain, non-total fields, in the same order
            // as above.
            labelLeagueGameCount.text = pPlayerInfo.leagueStatLeague.nAppearances + "";	// 출장
            labelLeagueMVPCount.text = pPlayerInfo.leagueStatLeague.nMOM + "";	// MVP
            labelLeagueScoreCount.text = pPlayerInfo.leagueStatLeague.nGoal + "";	// 득점
            labelLeagueAssistCount.text = pPlayerInfo.leagueStatLeague.nAssist + "";	// 도움
            labelLeagueYellowCardCount.text = pPlayerInfo.leagueStatLeague.nYellowCard + "";	// 옐로우
            labelLeagueRedCardCount.text = pPlayerInfo.leagueStatLeague.nRedCard + "";	// 레드카드
            // Same guarded rating formula, over nAverageRating and nAppearances.
            if (pPlayerInfo.leagueStatLeague.nAppearances > 0)
                labelLeagueRating.text = ((pPlayerInfo.leagueStatLeague.nAverageRating / 10.0f) / pPlayerInfo.leagueStatLeague.nAppearances).ToString("#.#");
            else
                labelLeagueRating.text = "0.0";

            labelCupGameCount.text = pPlayerInfo.leagueStatCup.nAppearances + "";	// 출장
            labelCupMVPCount.text = pPlayerInfo.leagueStatCup.nMOM + "";	// MVP
            labelCupScoreCount.text = pPlayerInfo.leagueStatCup.nGoal + "";	// 득점
            labelCupAssistCount.text = pPlayerInfo.leagueStatCup.nAssist + "";	// 도움
            labelCupYellowCardCount.text = pPlayerInfo.leagueStatCup.nYellowCard + "";	// 옐로우
            labelCupRedCardCount.text = pPlayerInfo.leagueStatCup.nRedCard + "";	// 레드카드
            // Same guarded formula for the cup's plain fields.
            if (pPlayerInfo.leagueStatCup.nAppearances > 0)
                labelCupRating.text = ((pPlayerInfo.leagueStatCup.nAverageRating / 10.0f) / pPlayerInfo.leagueStatCup.nAppearances).ToString("#.#");
            else
                labelCupRating.text = "0.0";

            labelSuperLeagueGameCount.text = pPlayerInfo.leagueStatChamps.nAppearances + "";	// 출장
            labelSuperLeagueMVPCount.text = pPlayerInfo.leagueStatChamps.nMOM + "";	// MVP
            labelSuperLeagueScoreCount.text = pPlayerInfo.leagueStatChamps.nGoal + "";	// 득점
            labelSuperLeagueAssistCount.text = pPlayerInfo.leagueStatChamps.nAssist + "";	// 도움
            labelSuperLeagueYellowCardCount.text = pPlayerInfo.leagueStatChamps.nYellowCard + "";	// 옐로우
            labelSuperLeagueRedCardCount.text = pPlayerInfo.leagueStatChamps.nRedCard + "";	// 레드카드
            // Same guarded formula for the leagueStatChamps plain fields.
            if (pPlayerInfo.leagueStatChamps.nAppearances > 0)
                labelSuperLeagueRating.text = ((pPlayerInfo.leagueStatChamps.nAverageRating / 10.0f) / pPlayerInfo.leagueStatChamps.nAppearances).ToString("#.#");
            else
                labelSuperLeagueRating.text = "0.0";
        }

        // The card sprite is fully filled when bRYCard is 2 or 3 and empty for any other value;
        // bIsTotal does not affect it.
        if (pPlayerInfo.leagueStatLeague.bRYCard == 3 || pPlayerInfo.leagueStatLeague.bRYCard == 2)
            spriteLeagueRedCard.fillAmount = 1.0f;
        else
            spriteLeagueRedCard.fillAmount = 0.0f;

        // Same card rule for the cup block.
        if (pPlayerInfo.leagueStatCup.bRYCard == 3 || pPlayerInfo.leagueStatCup.bRYCard == 2)
            spriteCupRedCard.fillAmount = 1.0f;
        else
            spriteCupRedCard.fillAmount = 0.0f;

        // Same card rule for the super league block, read from leagueStatChamps.
        if (pPlayerInfo.leagueStatChamps.bRYCard == 3 || pPlayerInfo.leagueStatChamps.bRYCard == 2)
            spriteSuperLeagueRedCard.fillAmount = 1.0f;
        else
            spriteSuperLeagueRedCard.fillAmount = 0.0f;
    }
}
