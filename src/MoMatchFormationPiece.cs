/*
 * One player token on the formation board, showing jersey number, position icon and a match
 * rating. The rating is stored as an integer, ten times the displayed value, so 65 shows "6.5" and
 * 70 shows "7". Live pieces keep a reference to their CMatchPlayer, so later UpdateEvaluation
 * calls can detect a rating change and flash it. Record-based pieces keep none and stay static.
 */
using UnityEngine;
using F1SimulationEngine;
using System.Collections;

public class MoMatchFormationPiece : MonoBehaviour {
	public UILabel backNumber;
	public UILabel evaluation;
	public UISprite positionSprite;
	public RolePenaltyMark rolePenaltyMark;

	private CMatchPlayer matchPlayer;
	private int nEvaluation;

	public void Set(CMatchPlayer player, bool isEndMatch) {
		matchPlayer = player;
		// The cached rating is seeded from the current value, so the UpdateEvaluation call that
		// follows finds no change and does not flash.
		nEvaluation = matchPlayer.Evaluation;

		backNumber.text = player.m_nJerseyNumber.ToString ();
		UpdateEvaluation ();
		positionSprite.spriteName = SpriteNameMap.PieceIconLarge( (Position)player.m_nPosition );
		if (rolePenaltyMark != null) {
			if (isEndMatch) {
				rolePenaltyMark.visible = false;
			} else {
				rolePenaltyMark.Show ((Position)(int)player.m_pConstAttr.nPreferPosition1, (Position)(int)player.m_nPosition);
			}
		}
	}
	
	public void Set(MatchRecordPlayer player) {
		matchPlayer = null;
		nEvaluation = player.fEvaluation;
		
		backNumber.text = player.nJerseyNumber.ToString ();
		positionSprite.spriteName = SpriteNameMap.PieceIconLarge( (Position)player.nPosition );
		UpdateEvaluation ();
		if (rolePenaltyMark != null) {
			rolePenaltyMark.visible = false;
		}
	}
	
	public void UpdateEvaluation() {
		evaluation.text = (nEvaluation / 10.0f).ToString ("#.#");
		if(matchPlayer == null) {
			return;
		}
		
		// Restores the label to full opacity at once, in case an earlier flash left it faded.
		TweenAlpha.Begin(evaluation.gameObject, 0f, 1.0f);
		
		if(nEvaluation != matchPlayer.Evaluation) {
			// A string-named stop only ends coroutines started by name, which is why both calls
			// use the name. The flash is started only on an active object, because Unity cannot
			// start coroutines on inactive ones.
			StopCoroutine("flashEvaluation");
			if(NGUITools.GetActive(gameObject)) {
				StartCoroutine("flashEvaluation");
			}
		}
		nEvaluation = matchPlayer.Evaluation;
		evaluation.text = (nEvaluation / 10.0f).ToString ("#.#");
	}
	
		IEnumerator flashEvaluation(){
			return FlashGameObject.flash (evaluation.gameObject);
		}
}
