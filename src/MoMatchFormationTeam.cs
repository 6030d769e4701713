/*
 * Builds one team's formation: it sorts the players, skips anyone whose position value is 24 or
 * more, and creates a token per remaining player from piecePrefab. The field board places each
 * token by the player's position. pieceList keeps the created pieces so that UpdateEvaluation can
 * refresh all their ratings later.
 */
using UnityEngine;
using F1SimulationEngine;
using System.Collections.Generic;
public class MoMatchFormationTeam : MonoBehaviour {
	public GameObject piecePrefab;
	public MoFieldBoard fieldBoard;
	
	private List<MoMatchFormationPiece> pieceList = new List<MoMatchFormationPiece>();
	
	public void SetPlayerUI(List<CMatchPlayer> playerList, bool isEndMatch) {
		// Sorts the caller's list in place, using the element type's own ordering.
		playerList.Sort ();
		ClearAllPieceS ();
		
		for (int i=0; i<playerList.Count; ++i) {
			// 벤치 제외, Position is equal or larger than Bench1
			if(playerList[i].m_nPosition < 24) {  
				CreatePiece (playerList[i], isEndMatch);
			}
		}
	}
	
	public void SetPlayerUI(List<MatchRecordPlayer> playerList) {
		playerList.Sort ();
		ClearAllPieceS ();
		
		for (int i=0; i<playerList.Count; ++i) {
			if(playerList[i].nPosition < 24) { 
				CreatePiece (playerList[i]);
			}
		}
	}
	
	/// <summary>
	/// Forgets the tracked pieces and resets the board before new tokens are placed.
	/// </summary>
	public void ClearAllPieceS() {
		pieceList.Clear();
		fieldBoard.Reset ();
	}
	
	void CreatePiece(CMatchPlayer player, bool isEndMatch) {
		// Created without a parent; position and scale are reset, and PlacePlayer puts the token
		// at the slot for its position.
		GameObject instance = (GameObject)Instantiate(piecePrefab);
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localScale = Vector3.one;
		
		MoMatchFormationPiece piece = instance.GetComponent<MoMatchFormationPiece>();
		piece.Set (player, isEndMatch);
		pieceList.Add (piece);
		
		fieldBoard.PlacePlayer ((Position)(int)player.m_nPosition, instance, false, null);
	}
	
	void CreatePiece(MatchRecordPlayer player) {
		GameObject instance = (GameObject)Instantiate(piecePrefab);
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localScale = Vector3.one;
		
		MoMatchFormationPiece piece = instance.GetComponent<MoMatchFormationPiece>();
		piece.Set (player);
		pieceList.Add (piece);
		
		fieldBoard.PlacePlayer ((Position)(int)player.nPosition, instance, false, null);
	}
	
	public void UpdateEvaluation() {
		for (int i=0; i<pieceList.Count; ++i) {
			pieceList[i].UpdateEvaluation();
		}
	}
}
