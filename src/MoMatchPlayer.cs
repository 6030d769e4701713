/*
 * One row in the player list, showing role, surname, grade stars, skill, card, injury, stamina and
 * either a condition or goal column. SetMatchPlayerInfo fills it from live match data.
 * SetEndMatchPlayerInfo fills it from a stored record with no cards or injuries. UpdateStamina and
 * UpdateMatchPlayer then change single parts of the row as the match goes on.
 */
using UnityEngine;
using F1SimulationEngine;
public class MoMatchPlayer : MonoBehaviour {
	public MoRole role;
	public GameObject mom;
	public UILabel playerName;
	public UISprite penaltyCard; // 징계
	public UISprite injury; // 부상
	public GradeStar star;
	public UISprite condition; // 컨디션
	public UISlider stamina;
	public MoSkillUi skill;
	public UILabel goal;
	
	public void SetMatchPlayerInfo(F1SimulationEngine.CMatchPlayer player, bool _isPve, bool _isEnd) {
		SetPlayerPosition((Position)player.m_nPosition);
		playerName.ShortenText (player.m_pConstAttr.sLastName, "...");
		SetPs(player.m_caVarAttrDisplay.GetStatSum());
		
		SetSkill(player.nSkillID);
		
		MatchPlayerStatistics statistics = player.statistics;
		UpdatePenalty(statistics.bRedCard != 0, statistics.bYellowCard != 0);
		UpdateStatus(player.InjuryDays, player.nStamina);
		UpdateStamina(player.nStamina);
		
		// The third column depends on the mode. End mode shows goals and the MoM badge, PvE shows
		// goals without condition, and PvP shows condition without goals.
		if(_isEnd) {
			SetMatchEndData (player.bMoM != 0, player.statistics.nGoal);
		} else if(_isPve) {
			condition.gameObject.SetActive(false);
			goal.gameObject.SetActive (true);
			goal.text = player.statistics.nGoal.ToString ();
		} else {
			goal.gameObject.SetActive (false);
			condition.gameObject.SetActive(true);
			UpdateCondition(player.bCondition);
		}
	}

	public void SetEndMatchPlayerInfo(MatchRecordPlayer _player, TFPlayer _playerInfo) {
		SetPlayerPosition((Position)_player.nPosition);
		playerName.ShortenText (_playerInfo.caConstAttr.sLastName, "...");
		SetPs(_player.nStats);
		
		SetSkill(_player.nSkillID);
		
		// A record row always shows no cards and no injury, since 0 injury days hides the icon.
		byte _stamina = 100;
		
		UpdatePenalty(false, false);
		UpdateStatus(0, _stamina);
		SetMatchEndData(_player.bMoM != 0, _player.nGoal);
	}	
	
	public void UpdateStamina(byte _stamina) {
		stamina.gameObject.SetActive (true);
		// Stamina is on a 0–100 scale, so 85 fills the slider to 0.85.
		stamina.sliderValue = _stamina / 100f;
	}
	
	/// <summary>
	/// Only injury, card and goal highlights change the row; other types are ignored.
	/// </summary>
	public void UpdateMatchPlayer(MatchHighlight info, F1SimulationEngine.CMatchPlayer _player) {
		switch(info.Type) {
		case HIGHLIGHT.INJURY_LIGHT: { UpdateInjury("injury_green"); } break;
		case HIGHLIGHT.INJURY_SERIOUS: { UpdateInjury("injury_red"); } break;
		case HIGHLIGHT.YELLOW_CARD: { UpdatePenalty(Constant.CARD_TYPE.CARD_TYPE_YELLOW); } break;
		case HIGHLIGHT.RED_CARD: { UpdatePenalty(Constant.CARD_TYPE.CARD_TYPE_RED); } break;
		case HIGHLIGHT.GOAL: { UpdateGoal(_player); } break;
		}
	}
	
	private void SetPlayerPosition(Position _pos) {
		role.SetPosition (_pos);
	}
	
	private void SetPs(int _grade) {
		star.SetGrade (_grade);
	}
	
	private void UpdateStatus(ushort _injuryDaysOut, byte _stamina) {
		// More than 2 days out shows the red injury icon, 1 or 2 days shows green, and 0 hides it.
		if (_injuryDaysOut > 2 ) {			// 탈진은 여기서 셋팅 해주지 않는다.
			injury.spriteName = "injury_red";
			injury.gameObject.SetActive (true);
		} else if (_injuryDaysOut > 0) {
			injury.spriteName = "injury_green";
			injury.gameObject.SetActive (true);
		} else {
			injury.gameObject.SetActive (false);
		}
	}
	
	private void UpdateGoal(F1SimulationEngine.CMatchPlayer _player) {
		// The goal count is only refreshed while the goal column is visible, as in PvE or end
		// mode, and only when a player is supplied.
		if(goal.gameObject.activeSelf && _player != null) {
			goal.text = _player.statistics.nGoal.ToString();
		}
	}
	
	private void UpdateCondition(ushort value) {
		condition.gameObject.SetActive(true);
		// Bands of 20 decide the sprite. For example, 75 gives "con2" and 19 gives "con5".
		condition.spriteName = (
								value >= 80 ? "con1" : (
								value >= 60 ? "con2" : (
								value >= 40 ? "con3" : (
								value >= 20 ? "con4" : "con5"
								)))
								);
		condition.MakePixelPerfect();
	}
	
	private void UpdatePenalty(Constant.CARD_TYPE bRYCard) {
		// A second yellow card displays as red.
		if (bRYCard == Constant.CARD_TYPE.CARD_TYPE_RED || bRYCard == Constant.CARD_TYPE.CARD_TYPE_YELLOW2) {
			penaltyCard.spriteName = "card_red";
			penaltyCard.gameObject.SetActive(true);
		} else if (bRYCard == Constant.CARD_TYPE.CARD_TYPE_YELLOW) {
			penaltyCard.spriteName = "card_yellow";
			penaltyCard.gameObject.SetActive(true);
		} else {
			penaltyCard.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Red takes priority when both flags are set.
	/// </summary>
	private void UpdatePenalty(bool _redCard, bool _yellowCard) {
		if (_redCard) UpdatePenalty(Constant.CARD_TYPE.CARD_TYPE_RED);
		else if (_yellowCard) UpdatePenalty(Constant.CARD_TYPE.CARD_TYPE_YELLOW);
		else UpdatePenalty(Constant.CARD_TYPE.CARD_TYPE_NONE);
	}
	
	private void UpdateInjury(string spriteName) {
		injury.gameObject.SetActive(!string.IsNullOrEmpty(spriteName));
		injury.spriteName = spriteName;
	}

	/// <summary>
	/// A skill ID of 0 means no skill, and the skill widget is hidden.
	/// </summary>
	private void SetSkill(int _skillId) {
		if(_skillId != 0) {
			skill.gameObject.SetActive(true);
			skill.id = _skillId;
		}
		else skill.gameObject.SetActive(false);
	}
	
	private void SetMatchEndData(bool _mom, int _goal) {
		// Shifts the name right by 45 and narrows it by the same amount, making room for the MoM
		// badge.
		if(_mom) {
			MoveX(playerName.transform, 45);
			playerName.lineWidth -= 45;
			mom.SetActive(true);
		}
		stamina.gameObject.SetActive(false);
		condition.gameObject.SetActive(false);
		goal.gameObject.SetActive(true);
		goal.text = _goal.ToString();
	}

	/// <summary>
	/// MoveX shifts relative to the current X, while AbsX sets X outright.
	/// </summary>
	private static void MoveX(Transform _xform, float _x) {
		Vector3 pos = _xform.localPosition;
		pos.x += _x;
		_xform.localPosition = pos;
	}

	private static void AbsX(Transform _xform, float _x) {
		Vector3 pos = _xform.localPosition;
		pos.x = _x;
		_xform.localPosition = pos;
	}
}
