/*
 * Fills a match-result header: a league label for a PvP league or a PvE stage, and a
 * man-of-the-match line whose team name and player surname are fitted into a fixed width. The
 * string builders join localized pieces from LocalString indices and StringTable entries with a
 * separator, and PvpString picks the builder by league type. MatchRecord finds the man of the
 * match through _FindMomInfo, then measures both labels, shortens them if needed and repositions
 * momLayout.
 */
using UnityEngine;
using Lt = Constant.LEAGUE_TYPE;

public class MoMatchResultBrief : LocalStringTableAdapter
{
	public MoLeagueTypeUi leagueTypeUi;
	public UILabel leagueName;
	public HorizontalLayout leagueLayout;

	public UILabel teamName;
	public UILabel playerName;
	public MoRole role;

	public Color homeTeamColor;
	public Color awayTeamColor;

	public int teamNameWidthMax;
	public int playerNameWidthMin;
	public HorizontalLayout momLayout;

	public bool visible
	{ 
		// Write-only; it toggles the whole GameObject.
		set { gameObject.SetActive(value); }
	}

	public void Pvp(SingleLeague league)
	{	
		leagueTypeUi.leagueType = league.nLeagueType;
		leagueName.text = PvpString(league, " - ");
	}

	public void Pve(PVEInfo pveInfo)
	{
		leagueTypeUi.leagueType = Lt.LEAGUE_TYPE_PVE;
		leagueName.text = PveString(pveInfo, " - ");
	}

	public void MatchRecord(MatchRecord record)
	{
		GameObject momGo = momLayout.transform.parent.gameObject;
		MomInfo momInfo = _FindMomInfo(record.sHomeTeamRecord, record.sAwayTeamRecord);
		// With no man of the match, the parent of momLayout is hidden and the labels keep their
		// previous text.
		if (momInfo.player == null)
		{
			momGo.SetActive(false);
			return;
		}

		momGo.SetActive(true);
		TFPlayer momPlayer = momInfo.player;
		string originalTeamName = momInfo.team.managerInfo.StrTeamName;
		string originalPlayerName = momPlayer.caConstAttr.sLastName;
		Position position = (Position)momPlayer.caConstAttr.nPreferPosition1;		

		// The colour is picked by comparing against the home team record by reference.
		teamName.color = record.sHomeTeamRecord == momInfo.team ? homeTeamColor : awayTeamColor;
		// A lineWidth of 0 lets each label lay out its full text, so the widths measured below are
		// the untruncated ones.
		teamName.lineWidth = 0;
		teamName.text = originalTeamName;

		playerName.lineWidth = 0;
		playerName.text = originalPlayerName;

		role.SetPreferredRole(position);

		// Example: teamNameWidthMax 200 and playerNameWidthMin 80 give a budget of 280; a team of
		// 250 and a player of 120 sum to 370, so the player is cut to 80 and the team gets the
		// remaining 200; a player of 60 would stay whole and leave 220 for the team.
		int widthMax = teamNameWidthMax + playerNameWidthMin;
		int playerNameWidth = Mathf.RoundToInt(NGUIMath.CalculateRelativeWidgetBounds(playerName.transform).size.x);
		int teamNameWidth = Mathf.RoundToInt(NGUIMath.CalculateRelativeWidgetBounds(teamName.transform).size.x);
		if (teamNameWidth + playerNameWidth > widthMax)
		{
			if (playerNameWidth > playerNameWidthMin)
			{
				playerName.lineWidth = playerNameWidthMin;
				playerName.ShortenText(originalPlayerName, "...");
				playerNameWidth = playerNameWidthMin;
			}

			// The team name takes whatever the player name leaves, even when it was not the wider
			// one.
			teamNameWidth = widthMax - playerNameWidth;
			teamName.lineWidth = teamNameWidth;
			teamName.ShortenText(originalTeamName, "...");			
		}

		momLayout.Reposition();
	}

	/// <summary>
	/// Teams are scanned in the order given (home, then away); within a team the squad is checked
	/// before mRecordPlayer, and the first entry with a nonzero bMoM wins, resolved to a player by
	/// ID through TFPermanentData. If none is found, both fields come back null.
	/// </summary>
	MomInfo _FindMomInfo(params MatchRecordTeam[] teamS)
	{
		MomInfo info;
		info.player = null;
		info.team = null;

		var gm = TFPermanentData.UniqueInstance;
		for (int i = 0; i < teamS.Length; i++)
		{
			MatchRecordTeam team = teamS[i];
			foreach (var p in team.squad)
			{
				var squadPlayer = p.Value;
				if (squadPlayer == null || squadPlayer.bMoM == 0) continue;

				info.player = gm.GetPlayerInfo(squadPlayer.m_nPlayerID);
				info.team = team;
				return info;
			}
			if (info.player == null)
			{
				foreach (var p in team.mRecordPlayer)
				{
					var p2 = p.Value;
					if (p2 == null || p2.bMoM == 0) continue;

					info.player = gm.GetPlayerInfo(p2.nPlayerID);
					info.team = team;
					return info;
				}
			}		
		}
		return info;
	}

	public string NormalString(int round, string separtor = " - ")
	{
		string normal = LocalString(0);
		// The round is zero-based, so round 2 shows as "3" followed by LocalString(5).
		string roundCount = (round + 1) + LocalString(5);
		// The format puts the separator (argument 2) between the league label and the round text.
		return string.Format("{0}{2}{1}", normal, roundCount, separtor);
	}
	
	public string CupString(int round, string separtor)
	{
		string cup = LocalString(1);
		// The round goes through the controller's round-to-type mapping as a ushort, and the type
		// then picks the StringTable entry.
		Constant.CUP_MATCH_TYPE roundType = LeagueCupMatchController.GetRoundTypeByRound((ushort)round);
		int stringId = LeagueCupMatchController.GetStringId(roundType);
		return string.Format("{0}{2}{1}", cup, StringTable.Get(stringId), separtor);
	}

	public string ChampionsString(int round, string separtor)
	{
		string champs = LocalString(2);
		Constant.CHAMPS_MATCH_TYPE roundType = LeagueChampsMatchController.GetRoundTypeByRound((ushort)round);
		int stringId = LeagueChampsMatchController.GetStringId(roundType);
		return string.Format("{0}{2}{1}", champs, StringTable.Get(stringId), separtor);
	}

	public string FriendlyString()
	{
		return LocalString(3);
	}

	public string PveString(int continent, int country, int city, string separator = " - ")
	{
		var gm = TFPermanentData.UniqueInstance;
		// Four parts, the PvE label, continent, country and city, are joined with the same
		// separator.
		return string.Format("{0}{4}{1}{4}{2}{4}{3}", LocalString(4),
		                     gm.GetContinent(continent).sContinentName,
		                     gm.GetTourCountry(country).sCountryName,
		                     gm.GetTourCity(city).sCityName,
		                     separator);
	}

	public string PvpString(Lt type, int round, string separator = " - ")
	{
		if (type == Lt.LEAGUETYPE_NORMAL)
		{
			return NormalString(round, separator);
		}
		else if (type == Lt.LEAGUETYPE_CUP)
		{
			return CupString(round, separator);
		}
		else if (type == Lt.LEAGUETYPE_CHAMPIONS)
		{
			return ChampionsString(round, separator);
		}
		else if (type == Lt.LEAGUETYPE_FRIEND)
		{
			return FriendlyString();
		}

		// League types not listed above give an empty label.
		return string.Empty;
	}

	public string PvpString(SingleLeague league, string seprator = " - ")
	{
		return PvpString(league.nLeagueType, league.nRound, seprator);
	}

	public string PveString(PVEInfo info, string separator = " - ")
	{
		return PveString(info.SelectedContientId, info.SelectedCountryId, info.SelectedCityId, separator);
	}

	/// <summary>
	/// Pair returned by _FindMomInfo; both fields are null when no man of the match was found.
	/// </summary>
	public struct MomInfo
	{
		public TFPlayer player;
		public MatchRecordTeam team;
	}
}
