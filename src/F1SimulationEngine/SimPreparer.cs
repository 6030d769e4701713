/*
 * Builds and configures the match event graph used by the simulation and supplies lookup helpers
 * for player positions. The constructor creates every event node through the id-based Factory,
 * registers it in EventNodeMap and links each node's Childs list. LoadEventNodeParam then asks
 * DlcManager for a text table, and InitializeEventNodes copies string ids and timings from that
 * table into the nodes already in the map, so the graph must exist before the table is parsed.
 * Separate helpers compare a player against the opposing side through PositionMatchTable and
 * translate or group Position values, and LoadRolePenalty passes a pipe-separated table to a
 * caller-supplied setter.
 */
using System;
using System.Collections.Generic;

namespace F1SimulationEngine
{
	/// <summary>
	/// Shared holder of the event-node graph, position tables and area arrays; it derives from
	/// Singleton&lt;SimPreparer&gt; but also keeps a public constructor.
	/// </summary>
	public class SimPreparer : Singleton<SimPreparer>
	{
		/// <summary>
		/// The event graph is built here, so EventNodeMap already holds all 65 nodes before any
		/// parameter file is parsed; InitializeEventNodes depends on this because it looks nodes up
		/// by id.
		/// </summary>
		public SimPreparer()
		{
			CreateEventTree();
		}

		/// <summary>
		/// Static, so it is shared by every instance; each call to the public LoadEventNodeParam
		/// replaces the callback set by the previous call.
		/// </summary>
		private static Action<string> _onLoadCallback;

		/// <summary>
		/// Starts the asynchronous load of the event parameter table and records where the outcome
		/// goes; the caller learns the result only through _endCallback, which receives an empty
		/// string on success or an error message otherwise.
		/// </summary>
		public void LoadEventNodeParam(Action<string> _endCallback)
		{
			// The lambda routes the finished request to the private overload of the same name,
			// chosen by its IDlcRequest parameter type.
			DlcManager.UniqueInstance.Request("tfdata/simultext.txt", (request) =>
				LoadEventNodeParam(request)
			);

			_onLoadCallback = _endCallback;
		}

		/// <summary>
		/// Completion handler for the DLC request: forwards either the transport error or the
		/// result of parsing the downloaded text to the stored callback, so the callback runs
		/// exactly once per completed request.
		/// </summary>
		private void LoadEventNodeParam(IDlcRequest request)
		{
			// A non-empty error string means the download failed; parsing is skipped and isLoaded
			// keeps whatever value it already had.
			if (!string.IsNullOrEmpty(request.error))
			{
				string strFail = "fail load simulation] " + request.error;
				_onLoadCallback(strFail);
				return;
			}
			string text = request.text;

			// InitializeEventNodes returns string.Empty on success or a message naming the failing
			// row, and that string is passed on unchanged.
			string ret = InitializeEventNodes(ref text);

			_onLoadCallback(ret);
		}

		/// <summary>
		/// Collects, for each slot listed in PositionMatchTable for the attacker's position, the
		/// first opponent standing in that slot, leaving out context.playerA and any player that
		/// context.IsReasonablePlayer rejects. playerList is always assigned, even when the method
		/// returns false. Example: a player whose row lists three positions, where opponents stand
		/// in only two of them, yields a list of two and true.
		/// </summary>
		public bool FindDefender(MatchContext context, CMatchPlayer pPlayer, Dictionary<long, CMatchPlayer> pOppoTeam , out List<CMatchPlayer> playerList)
		{

			// m_nPosition is used directly as the row index, so it must lie between 0 and 23; any
			// other value throws IndexOutOfRangeException.
			Position[] pPosition = PositionMatchTable[pPlayer.m_nPosition];

			playerList = new List<CMatchPlayer>();

			for (int i = 0; i < pPosition.Length; ++i)
			{
				// Table entries whose enum value is 0 are not searched for.
				if (pPosition[i] == 0)
					continue;

				foreach (var player in pOppoTeam.Values)
				{
					// Opponents are matched to context.playerA by serial number, not by reference.
					if (player.m_nPlayerSrl == context.playerA.m_nPlayerSrl)
					{
						continue;
					}

					// IsReasonablePlayer filters the candidates before the position check; a
					// rejected player never fills a slot, so another player in the same slot can
					// be picked instead.
					if(!context.IsReasonablePlayer(player))
					{
						continue;
					}

					if (player.m_nPosition == (short)pPosition[i])
					{
						playerList.Add (player);
						// Stops at the first match so each slot contributes at most one player;
						// which one is taken depends on the dictionary's enumeration order when
						// several opponents share a position.
						break;
					}
				}
			}

			// True when at least one slot was filled.
			return playerList.Count > 0;
		}

		static Dictionary<string, int> lv;


		/// <summary>
		/// Compares the attacker's offense plus PM stat sums against half of the summed defense
		/// plus PM stat sums of the opponents found in the slots listed for the attacker's
		/// position. An empty opposing team gives a defense of 0, so any positive offense wins.
		/// </summary>
		public bool CheckAdvantage(MatchContext context, CMatchPlayer pPlayer, Dictionary<long, CMatchPlayer> pOppoTeam)
		{
			int offensePoint = pPlayer.m_caVarAttr.GetOffenseStatSum() + pPlayer.m_caVarAttr.GetPMStatSum();

			int defensePoint = 0;

			Position[] pPosition = PositionMatchTable[pPlayer.m_nPosition];

			// Unlike FindDefender, slots with enum value 0 are searched as well and
			// context.playerA is not excluded; only IsReasonablePlayer filters candidates, and at
			// most one player per slot is counted.
			for (int i = 0; i < pPosition.Length; ++i)
			{
				foreach (var player in pOppoTeam.Values)
				{
					if(!context.IsReasonablePlayer(player))
					{
						continue;
					}

					if (player.m_nPosition == (short)pPosition[i])
					{
 						int point = player.m_caVarAttr.GetDefenseStatSum() + player.m_caVarAttr.GetPMStatSum();
 						defensePoint += point;
						break;
					}
				}
			}

			// Integer division truncates. Example: two defenders at 250+150 each give 800, halved
			// to 400; an attacker with 300+200 = 500 has the advantage. A total of 801 also halves
			// to 400.
			defensePoint /= 2;

			// Strictly greater: equal values return false, so ties favour the defending side.
			return offensePoint > defensePoint;
		}

		//0 RS
//1 ST
//2 LS
//3 RAM
//4 RCAM
//5 CAM
//6 LCAM
//7 LAM
//8 RM
//9 RCM
//10 CM
//11 LCM
//12 LM
//13 RDM
//14 RCDM
//15 CDM
//16 LCDM
//17 LDM
//18 RB
//19 RCB
//20 CB
//21 LCB
//22 LB
//23 GK
		Position[][] PositionMatchTable =
		{
			new Position[] {Position.RS, Position.ST, Position.LS},
			new Position[] {Position.RAM, Position.RCAM , Position.RS},
			new Position[] {Position.RAM, Position.RCAM , Position.CAM, Position.ST, Position.RS },
			new Position[] {Position.CAM, Position.RCAM, Position.LCAM, Position.LS, Position.RS, Position.ST },
			new Position[] {Position.LAM, Position.LCAM , Position.CAM, Position.ST , Position.LS},
			new Position[] {Position.LAM, Position.LCAM , Position.LS},
			new Position[] {Position.RAM, Position.RCAM , Position.RM, Position.RCM },
			new Position[] {Position.RAM, Position.RCAM , Position.CAM, Position.RM, Position.RCM , Position.CM },
			new Position[] {Position.CAM, Position.RCAM , Position.LCAM, Position.CM, Position.RCM , Position.LCM  },
			new Position[] {Position.LAM, Position.LCAM , Position.CAM, Position.LM, Position.LCM , Position.CM },
			new Position[] {Position.LAM, Position.LCAM , Position.LM ,Position.LCM},
			new Position[] {Position.RDM, Position.RCDM , Position.RM, Position.RCM },
			new Position[] {Position.RDM, Position.RCDM , Position.CDM, Position.RM,Position.RCM , Position.CM},
			new Position[] {Position.CDM, Position.RCDM , Position.LCDM, Position.CM, Position.RCM , Position.LCM},
			new Position[] {Position.LDM, Position.LCDM , Position.CDM, Position.LM, Position.LCM , Position.CM},
			new Position[] {Position.LDM, Position.LCDM , Position.LM ,Position.LCM},
			new Position[] {Position.RDM, Position.RCDM , Position.RB, Position.RCB },
			new Position[] {Position.RDM, Position.RCDM , Position.CDM,  Position.RB, Position.RCB , Position.CB},
			new Position[] {Position.CDM, Position.RCDM , Position.LCDM,  Position.CB, Position.RCB , Position.LCB},
			new Position[] {Position.LDM, Position.LCDM , Position.CDM, Position.LB, Position.LCB , Position.CB},
			new Position[] {Position.LDM, Position.LCDM , Position.LB, Position.LCB },
			new Position[] {Position.RB, Position.RCB , Position.CB, Position.GK },
			new Position[] {Position.CB, Position.RCB , Position.LCB , Position.GK},
			new Position[] {Position.LB, Position.LCB , Position.CB, Position.GK },
		};

		/// <summary>
		/// Twenty-four rows of two floats, indexed by the key idx noted on each line. The second
		/// value steps by 20 from 9 to 109 across six bands: one row in the first band, five in
		/// each of the next four and three in the last, with the first value drawn from 7, 27, 45,
		/// 64 and 81.
		/// </summary>
		public float[,] ballAreas =
		{
			{45f, 	9f},	//key idx = 0
			
			{7f,	29f},	//key idx = 1
			{27f,	29f},	//key idx = 2
			{45f, 	29f},	//key idx = 3
			{64f,	29f},	//key idx = 4
			{81f,	29f},	//key idx = 5
			   
			{7f,	49f},	//key idx = 6
			{27f, 	49f},	//key idx = 7
			{45f, 	49f},	//key idx = 8
			{64f, 	49f},	//key idx = 9
			{81f,	49f},	//key idx = 10 

			{7f,	69f},	//key idx = 11
			{27f, 	69f},	//key idx = 12
			{45f, 	69f},	//key idx = 13
			{64f, 	69f},	//key idx = 14
			{81f,	69f},	//key idx = 15

			{7f,	89f}, 	//key idx = 16
			{27f, 	89f}, 	//key idx = 17
			{45f, 	89f}, 	//key idx = 18
			{64f,	89f},	//key idx = 19
			{81f,	89f},	//key idx = 20
			
			{27f, 	109f},	//key idx = 21
			{45f, 	109f},	//key idx = 22
			{64f, 	109f},	//key idx = 23
		};


		/// <summary>
		/// Twelve outer slots whose inner arrays are null until something assigns them; a read
		/// before that assignment throws NullReferenceException.
		/// </summary>
		public byte[][] defaultAbleAreas = new byte[12][];

		//멀리 슛 패스
		public byte[][] farAbleAreas = new byte[12][];




		// 위치별 선수 기본 배치 실일 때.
		public Dictionary<Position, Vector2> playerDefaultPositions = new Dictionary<Position, Vector2>();


		/// <summary>
		/// Filled once by CreateEventTree and keyed by each node's Id; InitializeEventNodes finds
		/// nodes here by the parsed EventNodeID.
		/// </summary>
		public Dictionary<EventNodeID, EventNode> EventNodeMap = new Dictionary<EventNodeID, EventNode>();

		/// <summary>
		/// Creates one node for each of the 65 EventNodeID values used here, registers each in
		/// EventNodeMap, then wires the Childs lists. The links form a graph with cycles rather
		/// than a strict tree, for example pass lists itself and goal leads back to kickOff.
		/// gameOver, the four half-time nodes and substitution receive no children in this method.
		/// </summary>
		void CreateEventTree()
		{
			// Factory returns null for an id it does not handle; the Add calls below read .Id, so
			// such a node would throw NullReferenceException there.
			EventNode kickOff = Factory(EventNodeID.eEventKickoff);
			EventNode kickOff1st = Factory(EventNodeID.eEventKickoff1stHalf);
			EventNode kickOff2nd = Factory(EventNodeID.eEventKickoff2ndHalf);
			EventNode kickOffEx1st = Factory(EventNodeID.eEventKickoffExtra1stHalf);
			EventNode kickOffEx2nd = Factory(EventNodeID.eEventKickoffExtra2ndHalf);
			EventNode penaltyShootout = Factory(EventNodeID.eEventPenaltyShootout);
			EventNode shootoutGoal = Factory(EventNodeID.eEventShootoutGoal);
			EventNode shootoutLineout = Factory(EventNodeID.eEventShootoutLineout);
			EventNode shootoutPunching = Factory(EventNodeID.eEventShootoutPunching);
			EventNode shootoutShoot = Factory(EventNodeID.eEventShootoutShoot);
			EventNode shootoutCrossbar = Factory(EventNodeID.eEventShootoutCrossbar);
			EventNode shootoutCatch = Factory(EventNodeID.eEventShootoutCatch);
			EventNode ballCatch = Factory(EventNodeID.eEventBallCatch);
			EventNode passCatch = Factory(EventNodeID.eEventPassCatch);
			EventNode ballCatchGK = Factory(EventNodeID.eEventBallCatchGK);
			EventNode penaltyCatchGK = Factory(EventNodeID.eEventPenaltyCatchGK);
			EventNode idle = Factory(EventNodeID.eEventIdle);
			EventNode dribble = Factory(EventNodeID.eEventDribble);
			EventNode pass = Factory(EventNodeID.eEventPass);
			EventNode passIntercept = Factory(EventNodeID.eEventPassIntercept);
			EventNode throwInIntercept = Factory(EventNodeID.eEventThrowInIntercept);
			EventNode goalKickIntercept = Factory(EventNodeID.eEventGoalKickIntercept);
			EventNode freeKickIntercept = Factory(EventNodeID.eEventFreeKickIntercept);
			EventNode steal = Factory(EventNodeID.eEventSteal);
			EventNode lineOut = Factory(EventNodeID.eEventLineout);
			EventNode offside = Factory(EventNodeID.eEventOffside);
			EventNode bounceOff = Factory(EventNodeID.eEventBounceOff);
			EventNode goalLineout = Factory(EventNodeID.eEventGoalLineout);
			EventNode shootLineout = Factory(EventNodeID.eEventShootLineout);
			EventNode cornerLineout = Factory(EventNodeID.eEventCornerLineout);
			EventNode goal = Factory(EventNodeID.eEventGoal);
			EventNode penaltyGoal = Factory(EventNodeID.eEventPenaltyGoal);
			EventNode foul = Factory(EventNodeID.eEventFoul);
			EventNode yellowCard = Factory(EventNodeID.eEventYellowCard);
			EventNode redCard = Factory(EventNodeID.eEventRedCard);
			EventNode lightInjury = Factory(EventNodeID.eEventLightInjury);
			EventNode lightInjuryYCard = Factory(EventNodeID.eEventLightInjuryYellowCard);
			EventNode lightInjuryRCard = Factory(EventNodeID.eEventLightInjuryRedCard);
			EventNode seriousInjury = Factory(EventNodeID.eEventSeriousInjury);
			EventNode seriousInjuryYCard = Factory(EventNodeID.eEventSeriousInjuryYellowCard);
			EventNode seriousInjuryRCard = Factory(EventNodeID.eEventSeriousInjuryRedCard);
			EventNode yellowCard2nd = Factory(EventNodeID.eEventYellowCard2nd);
			EventNode lightInjuryYCard2nd = Factory(EventNodeID.eEventLightInjuryYellowCard2nd);
			EventNode seriousInjuryYCard2nd = Factory(EventNodeID.eEventSeriousInjuryYellowCard2nd);
			EventNode throwIn = Factory(EventNodeID.eEventThrowIn);
			EventNode goalKick = Factory(EventNodeID.eEventGoalKick);
			EventNode ifk = Factory(EventNodeID.eEventIndirectFreeKick);
			EventNode dfk = Factory(EventNodeID.eEventDirectFreeKick);
			EventNode cornerKick = Factory(EventNodeID.eEventCornerKick);
			EventNode shoot = Factory(EventNodeID.eEventShoot);
			EventNode punchingGK = Factory(EventNodeID.eEventPunchingGK);
			EventNode crossbar = Factory(EventNodeID.eEventCrossbar);
			EventNode marking = Factory(EventNodeID.eEventMarking);
			EventNode bodyCheck = Factory(EventNodeID.eEventBodyCheck);
			EventNode tackle = Factory(EventNodeID.eEventTackle);
			EventNode slidingTackle = Factory(EventNodeID.eEventSlidingTackle);
			EventNode freeKickShoot = Factory(EventNodeID.eEventFreeKickShoot);
			EventNode penaltyKickShoot = Factory(EventNodeID.eEventPenaltyKickShoot);
			EventNode penaltyKick = Factory(EventNodeID.eEventPenaltyKick);
			EventNode gameOver = Factory(EventNodeID.eEventGameOver);
			EventNode _1stHalfTime = Factory(EventNodeID.eEvent1stHalfTime);
			EventNode _2ndHalfTime = Factory(EventNodeID.eEvent2ndHalfTime);
			EventNode _1stHalfExtraTime = Factory(EventNodeID.eEvent1stHalfExtraTime);
			EventNode _2ndHalfExtraTime = Factory(EventNodeID.eEvent2ndHalfExtraTime);
			EventNode substitution = Factory(EventNodeID.eEventSubstitution);

			// Dictionary.Add throws ArgumentException on a duplicate key, so two nodes reporting
			// the same Id would stop construction.
			EventNodeMap.Add(kickOff.Id, kickOff);
			EventNodeMap.Add(kickOff1st.Id, kickOff1st);
			EventNodeMap.Add(kickOff2nd.Id, kickOff2nd);
			EventNodeMap.Add(kickOffEx1st.Id, kickOffEx1st);
			EventNodeMap.Add(kickOffEx2nd.Id, kickOffEx2nd);
			EventNodeMap.Add(penaltyShootout.Id, penaltyShootout);
			EventNodeMap.Add(shootoutGoal.Id, shootoutGoal);
			EventNodeMap.Add(shootoutLineout.Id, shootoutLineout);
			EventNodeMap.Add(shootoutPunching.Id, shootoutPunching);
			EventNodeMap.Add(shootoutShoot.Id, shootoutShoot);
			EventNodeMap.Add(shootoutCrossbar.Id, shootoutCrossbar);
			EventNodeMap.Add(shootoutCatch.Id, shootoutCatch);
			EventNodeMap.Add(ballCatch.Id, ballCatch);
			EventNodeMap.Add(passCatch.Id, passCatch);
			EventNodeMap.Add(ballCatchGK.Id, ballCatchGK);
			EventNodeMap.Add(penaltyCatchGK.Id, penaltyCatchGK);
			EventNodeMap.Add(idle.Id, idle);
			EventNodeMap.Add(dribble.Id, dribble);
			EventNodeMap.Add(pass.Id, pass);
			EventNodeMap.Add(passIntercept.Id, passIntercept);
			EventNodeMap.Add(throwInIntercept.Id, throwInIntercept);
			EventNodeMap.Add(goalKickIntercept.Id, goalKickIntercept);
			EventNodeMap.Add(freeKickIntercept.Id, freeKickIntercept);
			EventNodeMap.Add(steal.Id, steal);
			EventNodeMap.Add(lineOut.Id, lineOut);
			EventNodeMap.Add(throwIn.Id, throwIn);
			EventNodeMap.Add(goalKick.Id, goalKick);
			EventNodeMap.Add(offside.Id, offside);
			EventNodeMap.Add(ifk.Id, ifk);
			EventNodeMap.Add(dfk.Id, dfk);
			EventNodeMap.Add(bounceOff.Id, bounceOff);
			EventNodeMap.Add(cornerKick.Id, cornerKick);
			EventNodeMap.Add(shoot.Id, shoot);
			EventNodeMap.Add(goalLineout.Id, goalLineout);
			EventNodeMap.Add(shootLineout.Id, shootLineout);
			EventNodeMap.Add(punchingGK.Id, punchingGK);
			EventNodeMap.Add(cornerLineout.Id, cornerLineout);
			EventNodeMap.Add(goal.Id, goal);
			EventNodeMap.Add(penaltyGoal.Id, penaltyGoal);
			EventNodeMap.Add(crossbar.Id, crossbar);
			EventNodeMap.Add(marking.Id, marking);
			EventNodeMap.Add(bodyCheck.Id, bodyCheck);
			EventNodeMap.Add(tackle.Id, tackle);
			EventNodeMap.Add(slidingTackle.Id, slidingTackle);
			EventNodeMap.Add(foul.Id, foul);
			EventNodeMap.Add(yellowCard.Id, yellowCard);
			EventNodeMap.Add(redCard.Id, redCard);
			EventNodeMap.Add(lightInjury.Id, lightInjury);
			EventNodeMap.Add(lightInjuryYCard.Id, lightInjuryYCard);
			EventNodeMap.Add(lightInjuryRCard.Id, lightInjuryRCard);
			EventNodeMap.Add(seriousInjury.Id, seriousInjury);
			EventNodeMap.Add(seriousInjuryYCard.Id, seriousInjuryYCard);
			EventNodeMap.Add(seriousInjuryRCard.Id, seriousInjuryRCard);
			EventNodeMap.Add(yellowCard2nd.Id, yellowCard2nd);
			EventNodeMap.Add(lightInjuryYCard2nd.Id, lightInjuryYCard2nd);
			EventNodeMap.Add(seriousInjuryYCard2nd.Id, seriousInjuryYCard2nd);
			EventNodeMap.Add(freeKickShoot.Id, freeKickShoot);
			EventNodeMap.Add(penaltyKickShoot.Id, penaltyKickShoot);
			EventNodeMap.Add(penaltyKick.Id, penaltyKick);
			EventNodeMap.Add(gameOver.Id, gameOver);
			EventNodeMap.Add(_1stHalfTime.Id, _1stHalfTime);
			EventNodeMap.Add(_2ndHalfTime.Id, _2ndHalfTime);
			EventNodeMap.Add(_1stHalfExtraTime.Id, _1stHalfExtraTime);
			EventNodeMap.Add(_2ndHalfExtraTime.Id, _2ndHalfExtraTime);
			EventNodeMap.Add(substitution.Id, substitution);


			#region Child_Link_Definition

			// All five kickoff variants share the one passCatch node as their only child, so a
			// change to passCatch affects every kickoff.
			kickOff.Childs.Add(passCatch);
			kickOff1st.Childs.Add(passCatch);
			kickOff2nd.Childs.Add(passCatch);
			kickOffEx1st.Childs.Add(passCatch);
			kickOffEx2nd.Childs.Add(passCatch);

			// ballCatch and passCatch receive the same five children in the same order.
			ballCatch.Childs.Add(dribble);
			ballCatch.Childs.Add(pass);
			ballCatch.Childs.Add(shoot);
			ballCatch.Childs.Add(idle);
			ballCatch.Childs.Add(marking);

			passCatch.Childs.Add(dribble);
			passCatch.Childs.Add(pass);
			passCatch.Childs.Add(shoot);
			passCatch.Childs.Add(idle);
			passCatch.Childs.Add(marking);

			ballCatchGK.Childs.Add(pass);
			penaltyCatchGK.Childs.Add(pass);

			idle.Childs.Add(pass);
			dribble.Childs.Add(pass);
			dribble.Childs.Add(shoot);
			dribble.Childs.Add(marking);


			// pass lists itself, allowing one pass to follow another directly.
			pass.Childs.Add(passCatch);
			pass.Childs.Add(passIntercept);
			pass.Childs.Add(pass);
			pass.Childs.Add(marking);
			pass.Childs.Add(lineOut);
			pass.Childs.Add(offside);
			pass.Childs.Add(bounceOff);

			// The four intercept nodes and steal each lead only to ballCatch.
			passIntercept.Childs.Add(ballCatch);
			throwInIntercept.Childs.Add(ballCatch);
			goalKickIntercept.Childs.Add(ballCatch);
			freeKickIntercept.Childs.Add(ballCatch);
			steal.Childs.Add(ballCatch);

			lineOut.Childs.Add(throwIn);
			lineOut.Childs.Add(goalKick);


			bounceOff.Childs.Add(throwIn);
			bounceOff.Childs.Add(cornerKick);

			goalLineout.Childs.Add(goalKick);

			shootLineout.Childs.Add(goalKick);
			cornerLineout.Childs.Add(cornerKick);

			throwIn.Childs.Add(throwInIntercept);
			throwIn.Childs.Add(passCatch);

			goalKick.Childs.Add(goalKickIntercept);
			goalKick.Childs.Add(passCatch);

			offside.Childs.Add(ifk);

			ifk.Childs.Add(freeKickIntercept);
			ifk.Childs.Add(passCatch);

			dfk.Childs.Add(freeKickIntercept);
			dfk.Childs.Add(passCatch);
			dfk.Childs.Add(freeKickShoot);
			dfk.Childs.Add(crossbar);

			cornerKick.Childs.Add(passIntercept);
			cornerKick.Childs.Add(passCatch);

			penaltyKick.Childs.Add(penaltyKickShoot);

			punchingGK.Childs.Add(ballCatch);
			punchingGK.Childs.Add(goal);
			punchingGK.Childs.Add(cornerLineout);

			// Both goal kinds return to the generic kickOff node, closing the main cycle of the
			// graph.
			penaltyGoal.Childs.Add(kickOff);

			goal.Childs.Add(kickOff);

			crossbar.Childs.Add(ballCatch);
			crossbar.Childs.Add(goal);
			crossbar.Childs.Add(goalLineout);

			marking.Childs.Add(bodyCheck);
			marking.Childs.Add(tackle);
			marking.Childs.Add(slidingTackle);

			// bodyCheck, tackle and slidingTackle share the same five outcomes in the same order.
			bodyCheck.Childs.Add(ballCatch);
			bodyCheck.Childs.Add(steal);
			bodyCheck.Childs.Add(foul);
			bodyCheck.Childs.Add(lineOut);
			bodyCheck.Childs.Add(bounceOff);

			tackle.Childs.Add(ballCatch);
			tackle.Childs.Add(steal);
			tackle.Childs.Add(foul);
			tackle.Childs.Add(lineOut);
			tackle.Childs.Add(bounceOff);

			slidingTackle.Childs.Add(ballCatch);
			slidingTackle.Childs.Add(steal);
			slidingTackle.Childs.Add(foul);
			slidingTackle.Childs.Add(lineOut);
			slidingTackle.Childs.Add(bounceOff);

			// foul and every card or injury node share the same two children, dfk and penaltyKick.
			foul.Childs.Add(dfk);
			foul.Childs.Add(penaltyKick);
			yellowCard.Childs.Add(dfk);
			yellowCard.Childs.Add(penaltyKick);
			redCard.Childs.Add(dfk);
			redCard.Childs.Add(penaltyKick);
			lightInjury.Childs.Add(dfk);
			lightInjury.Childs.Add(penaltyKick);
			lightInjuryYCard.Childs.Add(dfk);
			lightInjuryYCard.Childs.Add(penaltyKick);
			lightInjuryRCard.Childs.Add(dfk);
			lightInjuryRCard.Childs.Add(penaltyKick);
			seriousInjury.Childs.Add(dfk);
			seriousInjury.Childs.Add(penaltyKick);
			seriousInjuryYCard.Childs.Add(dfk);
			seriousInjuryYCard.Childs.Add(penaltyKick);
			seriousInjuryRCard.Childs.Add(dfk);
			seriousInjuryRCard.Childs.Add(penaltyKick);
			yellowCard2nd.Childs.Add(dfk);
			yellowCard2nd.Childs.Add(penaltyKick);
			lightInjuryYCard2nd.Childs.Add(dfk);
			lightInjuryYCard2nd.Childs.Add(penaltyKick);
			seriousInjuryYCard2nd.Childs.Add(dfk);
			seriousInjuryYCard2nd.Childs.Add(penaltyKick);

			freeKickShoot.Childs.Add(shootLineout);
			freeKickShoot.Childs.Add(bounceOff);
			freeKickShoot.Childs.Add(ballCatchGK);
			freeKickShoot.Childs.Add(punchingGK);
			freeKickShoot.Childs.Add(crossbar);
			freeKickShoot.Childs.Add(goal);

			// shoot and freeKickShoot list the same six outcomes.
			shoot.Childs.Add(shootLineout);
			shoot.Childs.Add(bounceOff);
			shoot.Childs.Add(ballCatchGK);
			shoot.Childs.Add(punchingGK);
			shoot.Childs.Add(crossbar);
			shoot.Childs.Add(goal);

			// Unlike shoot, the penalty shot ends in penaltyCatchGK or penaltyGoal, and bounceOff
			// is not among its outcomes.
			penaltyKickShoot.Childs.Add(shootLineout);
			penaltyKickShoot.Childs.Add(penaltyCatchGK);
			penaltyKickShoot.Childs.Add(punchingGK);
			penaltyKickShoot.Childs.Add(crossbar);
			penaltyKickShoot.Childs.Add(penaltyGoal);


			// The shootout forms its own loop: each shot outcome leads back to penaltyShootout or
			// on to gameOver.
			penaltyShootout.Childs.Add(shootoutShoot);

			shootoutShoot.Childs.Add(shootoutLineout);
			shootoutShoot.Childs.Add(shootoutCatch);
			shootoutShoot.Childs.Add(shootoutPunching);
			shootoutShoot.Childs.Add(shootoutCrossbar);
			shootoutShoot.Childs.Add(shootoutGoal);

			shootoutGoal.Childs.Add(penaltyShootout);
			shootoutGoal.Childs.Add(gameOver);

			shootoutLineout.Childs.Add(penaltyShootout);
			shootoutLineout.Childs.Add(gameOver);

			shootoutPunching.Childs.Add(penaltyShootout);
			shootoutPunching.Childs.Add(gameOver);

			shootoutCrossbar.Childs.Add(penaltyShootout);
			shootoutCrossbar.Childs.Add(gameOver);

			shootoutCatch.Childs.Add(penaltyShootout);
			shootoutCatch.Childs.Add(gameOver);
			#endregion
		}

		/// <summary>
		/// Parses the '~'-separated rows and '|'-separated columns of the event table into existing
		/// nodes. isLoaded is false while parsing and becomes true only when every row succeeds;
		/// the first failing row logs the exception and returns a message, and rows before it stay
		/// applied. The ref parameter is only read.
		/// </summary>
		string InitializeEventNodes(ref string text)
		{
			isLoaded = false;

			// Example: "eEventPass|1001|5|1.5~eEventShoot|1002|3|2~" splits into three parts, the
			// last empty.
			string[] rows = text.Split('~');

			// The final split part is always skipped, so a table must end with '~'; otherwise its
			// last real row is ignored.
			for (int i = 0; i < rows.Length - 1; ++i)
			{
				//행렬
				string[] columns = rows[i].Split('|');

				int c = 0;

				try
				{
					string _eventID = columns[c++];
					// Columns beyond the fourth are ignored; fewer than four throw and end the
					// parse.
					int _stringID = Convert.ToInt32(columns[c++]);
					// Values outside the short range throw OverflowException and end the parse.
					short _timeforRealGame = Convert.ToInt16(columns[c++]);
					float _timeforEffect = Convert.ToSingle(columns[c++]);

					// The first column must be an EventNodeID member name; an unknown name throws
					// ArgumentException, and a parsed id absent from EventNodeMap throws
					// KeyNotFoundException.
					EventNodeID eventNodeID = (EventNodeID)Enum.Parse(typeof(EventNodeID), _eventID);
					EventNode node = EventNodeMap[eventNodeID];
					// StringID is appended to while both timings are overwritten, so several rows
					// with the same id collect all their string ids but keep the timings of the
					// last row. With the example above, the pass node gains 1001, a real-game time
					// of 5 and an effect time of 1.5.
					node.StringID.Add(_stringID);
					node.nTimeforRealGame = _timeforRealGame;
					node.nTimeforEffect = _timeforEffect;	
				}
				catch (Exception e)
				{
					F1Logger.Logger.LogError(e);

					// The message reports the zero-based index of the failing row.
					string strFail = "[InitializeEventNodes] rows = " + i;
					isLoaded = false;
					return strFail;
				}
 			}

			// string.Empty is the success value that callers check against.
			isLoaded = true;
			return string.Empty;
		}

		/// <summary>
		/// Plain auto-property with no initialiser; it stays null until something assigns it.
		/// </summary>
		public EventNode HeadNode
		{
			get;
			set;
		}

		/// <summary>
		/// Builds a new node of the class chosen by the given node's Id, passing that node to the
		/// constructor. The class for each id matches the id-based overload; ids not listed return
		/// null.
		/// </summary>
		public EventNode Factory(EventNode node)
		{
			switch (node.Id)
			{
				case EventNodeID.eEventKickoff:
				{
					return new KickOff(node);
				}
				case EventNodeID.eEventKickoff1stHalf:
				{
					return new KickOff1stHalf(node);
				}
				case EventNodeID.eEventKickoff2ndHalf:
				{
					return new KickOff2ndHalf(node);
				}
				case EventNodeID.eEventKickoffExtra1stHalf:
				{
					return new KickOffExtra1stHalf(node);
				}
				case EventNodeID.eEventKickoffExtra2ndHalf:
				{
					return new KickOffExtra2ndHalf(node);
				}			
				case EventNodeID.eEventPenaltyShootout:
				{
					return new PenaltyShootout(node);
				}
				case EventNodeID.eEventShootoutGoal:
				{
					return new ShootoutGoal(node);
				}
				case EventNodeID.eEventShootoutLineout:
				{
					return new ShootoutLineOut(node);
				}
				case EventNodeID.eEventShootoutPunching:
				{
					return new ShootoutPunching(node);
				}
				case EventNodeID.eEventShootoutShoot:
				{
					return new ShootoutShoot(node);
				}
				case EventNodeID.eEventShootoutCrossbar:
				{
					return new ShootoutCrossbar(node);
				}
				case EventNodeID.eEventShootoutCatch:
				{
					return new ShootoutCatch(node);
				}
				case EventNodeID.eEventBallCatch:
				{
					return new BallCatch(node);
				}
				case EventNodeID.eEventPassCatch:
				{
					return new PassCatch(node);
				}
				case EventNodeID.eEventBallCatchGK:
				{
					return new BallCatchGK(node);
				}
				// The penalty catch reuses the BallCatchGK class, so the two differ only by their
				// Id and their place in the graph.
				case EventNodeID.eEventPenaltyCatchGK:
				{
					return new BallCatchGK(node);
				}
				case EventNodeID.eEventIdle:
				{
					return new Idle(node);
				}
				case EventNodeID.eEventDribble:
				{
					return new Dribble(node);
				}
				case EventNodeID.eEventPass:
				{
					return new Pass(node);
				}
				// Five ids share the Intercept class, steal among them.
				case EventNodeID.eEventPassIntercept:
				{
					return new Intercept(node);
				}
				case EventNodeID.eEventThrowInIntercept:
				{
					return new Intercept(node);
				}
				case EventNodeID.eEventGoalKickIntercept:
				{
					return new Intercept(node);
				}
				case EventNodeID.eEventFreeKickIntercept:
				{
					return new Intercept(node);
				}
				case EventNodeID.eEventSteal:
				{
					return new Intercept(node);
				}
				case EventNodeID.eEventLineout:
				{
					return new Lineout(node);
				}
				case EventNodeID.eEventOffside:
				{
					return new Offside(node);
				}
				case EventNodeID.eEventBounceOff:
				{
					return new BounceOff(node);
				}
				case EventNodeID.eEventGoalLineout:
				{
					return new GoalLineOut(node);
				}
				case EventNodeID.eEventShootLineout:
				{
					return new GoalLineOut(node);
				}
				case EventNodeID.eEventCornerLineout:
				{
					return new CornerLineOut(node);
				}
				case EventNodeID.eEventGoal:
				{
					return new Goal(node);
				}
				case EventNodeID.eEventPenaltyGoal:
				{
					return new Goal(node);
				}
				case EventNodeID.eEventFoul:
				{
					return new Foul(node);
				}
				// Eleven card and injury ids share the Judge class.
				case EventNodeID.eEventYellowCard:
				{
					return new Judge(node);
				}
				case EventNodeID.eEventRedCard:
				{
					return new Judge(node);
				}
				case EventNodeID.eEventLightInjury:
				{
					return new Judge(node);
				}
				case EventNodeID.eEventLightInjuryYellowCard:
				{
					return new Judge(node);
				}
				case EventNodeID.eEventLightInjuryRedCard:
				{
					return new Judge(node);
				}
				case EventNodeID.eEventSeriousInjury:
				{
					return new Judge(node);
				}
				case EventNodeID.eEventSeriousInjuryYellowCard:
				{
					return new Judge(node);
				}
				case EventNodeID.eEventSeriousInjuryRedCard:
				{
					return new Judge(node);
				}
				case EventNodeID.eEventYellowCard2nd:
				{
					return new Judge(node);
				}
				case EventNodeID.eEventLightInjuryYellowCard2nd:
				{
					return new Judge(node);
				}
				case EventNodeID.eEventSeriousInjuryYellowCard2nd:
				{
					return new Judge(node);
				}
				case EventNodeID.eEventThrowIn:
				{
					return new ThrowIn(node);
				}
				case EventNodeID.eEventGoalKick:
				{
					return new GoalKick(node);
				}
				case EventNodeID.eEventIndirectFreeKick:
				{
					return new IndirectFreeKick(node);
				}
				case EventNodeID.eEventDirectFreeKick:
				{
					return new DirectFreeKick(node);
				}
				case EventNodeID.eEventCornerKick:
				{
					return new CornerKick(node);
				}
				case EventNodeID.eEventShoot:
				{
					return new Shoot(node);
				}
				case EventNodeID.eEventPunchingGK:
				{
					return new PunchingGK(node);
				}
				case EventNodeID.eEventCrossbar:
				{
					return new Crossbar(node);
				}
				case EventNodeID.eEventMarking:
				{
					return new Marking(node);
				}
				case EventNodeID.eEventBodyCheck:
				{
					return new BodyCheck(node);
				}
				case EventNodeID.eEventTackle:
				{
					return new Tackle(node);
				}
				case EventNodeID.eEventSlidingTackle:
				{
					return new SlidingTackle(node);
				}
				case EventNodeID.eEventFreeKickShoot:
				{
					return new Shoot(node);
				}
				case EventNodeID.eEventPenaltyKickShoot:
				{
					return new PenaltyKickShoot(node);
				}
				case EventNodeID.eEventPenaltyKick:
				{
					return new PenaltyKick(node);
				}
				case EventNodeID.eEventGameOver:
				{
					return new GameOver(node);
				}
				case EventNodeID.eEvent1stHalfTime:
				{
					return new GameOver(node);
				}
				case EventNodeID.eEvent2ndHalfTime:
				{
					return new GameOver(node);
				}
				case EventNodeID.eEvent1stHalfExtraTime:
				{
					return new GameOver(node);
				}
				case EventNodeID.eEvent2ndHalfExtraTime:
				{
					return new GameOver(node);
				}
				case EventNodeID.eEventSubstitution:
				{
					return new EventNodeSubstitution(node);
				}
				default:
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Creates a fresh node for an id. The second constructor argument is true for the Lineout,
		/// Offside, BounceOff, GoalLineOut, CornerLineOut, Goal, Foul and Judge cases and false for
		/// the others, while GameOver takes only the id; CreateEventTree builds its nodes through
		/// this overload.
		/// </summary>
		public EventNode Factory(EventNodeID _id)
		{
			switch (_id)
			{
				case EventNodeID.eEventKickoff:
				{
					return new KickOff(_id, false);
				}
				case EventNodeID.eEventKickoff1stHalf:
				{
					return new KickOff1stHalf(_id, false);
				}
				case EventNodeID.eEventKickoff2ndHalf:
				{
					return new KickOff2ndHalf(_id, false);
				}
				case EventNodeID.eEventKickoffExtra1stHalf:
				{
					return new KickOffExtra1stHalf(_id, false);
				}
				case EventNodeID.eEventKickoffExtra2ndHalf:
				{
					return new KickOffExtra2ndHalf(_id, false);
				}
				case EventNodeID.eEventPenaltyShootout:
				{
					return new PenaltyShootout(_id, false);
				}
				case EventNodeID.eEventShootoutGoal:
				{
					return new ShootoutGoal(_id, false);
				}
				case EventNodeID.eEventShootoutLineout:
				{
					return new ShootoutLineOut(_id, false);
				}
				case EventNodeID.eEventShootoutPunching:
				{
					return new ShootoutPunching(_id, false);
				}
				case EventNodeID.eEventShootoutShoot:
				{
					return new ShootoutShoot(_id, false);
				}
				case EventNodeID.eEventShootoutCrossbar:
				{
					return new ShootoutCrossbar(_id, false);
				}
				case EventNodeID.eEventShootoutCatch:
				{
					return new ShootoutCatch(_id, false);
				}
				case EventNodeID.eEventBallCatch:
				{
					return new BallCatch(_id, false);
				}
				case EventNodeID.eEventPassCatch:
				{
					return new PassCatch(_id, false);
				}
				case EventNodeID.eEventBallCatchGK:
				{
					return new BallCatchGK(_id, false);
				}
				case EventNodeID.eEventPenaltyCatchGK:
				{
					return new BallCatchGK(_id, false);
				}
				case EventNodeID.eEventIdle:
				{
					return new Idle(_id, false);
				}
				case EventNodeID.eEventDribble:
				{
					return new Dribble(_id, false);
				}
				case EventNodeID.eEventPass:
				{
					return new Pass(_id, false);
				}
				case EventNodeID.eEventPassIntercept:
				{
					return new Intercept(_id, false);
				}
				case EventNodeID.eEventThrowInIntercept:
				{
					return new Intercept(_id, false);
				}
				case EventNodeID.eEventGoalKickIntercept:
				{
					return new Intercept(_id, false);
				}
				case EventNodeID.eEventFreeKickIntercept:
				{
					return new Intercept(_id, false);
				}
				case EventNodeID.eEventSteal:
				{
					return new Intercept(_id, false);
				}
				case EventNodeID.eEventLineout:
				{
					return new Lineout(_id, true);
				}
				case EventNodeID.eEventOffside:
				{
					return new Offside(_id, true);
				}
				case EventNodeID.eEventBounceOff:
				{
					return new BounceOff(_id, true);
				}
				case EventNodeID.eEventGoalLineout:
				{
					return new GoalLineOut(_id, true);
				}
				case EventNodeID.eEventShootLineout:
				{
					return new GoalLineOut(_id, true);
				}
				case EventNodeID.eEventCornerLineout:
				{
					return new CornerLineOut(_id, true);
				}
				case EventNodeID.eEventGoal:
				{
					return new Goal(_id, true);
				}
				case EventNodeID.eEventPenaltyGoal:
				{
					return new Goal(_id, true);
				}
				case EventNodeID.eEventFoul:
				{
					return new Foul(_id, true);
				}
				case EventNodeID.eEventYellowCard:
				{
					return new Judge(_id, true);
				}
				case EventNodeID.eEventRedCard:
				{
					return new Judge(_id, true);
				}
				case EventNodeID.eEventLightInjury:
				{
					return new Judge(_id, true);
				}
				case EventNodeID.eEventLightInjuryYellowCard:
				{
					return new Judge(_id, true);

				}
				case EventNodeID.eEventLightInjuryRedCard:
				{
					return new Judge(_id, true);
				}
				case EventNodeID.eEventSeriousInjury:
				{
					return new Judge(_id, true);
				}
				case EventNodeID.eEventSeriousInjuryYellowCard:
				{
					return new Judge(_id, true);
				}
				case EventNodeID.eEventSeriousInjuryRedCard:
				{
					return new Judge(_id, true);
				}
				case EventNodeID.eEventYellowCard2nd:
				{
					return new Judge(_id, true);
				}
				case EventNodeID.eEventLightInjuryYellowCard2nd:
				{
					return new Judge(_id, true);
				}
				case EventNodeID.eEventSeriousInjuryYellowCard2nd:
				{
					return new Judge(_id, true);
				}
				case EventNodeID.eEventThrowIn:
				{
					return new ThrowIn(_id, false);
				}
				case EventNodeID.eEventGoalKick:
				{
					return new GoalKick(_id, false);
				}
				case EventNodeID.eEventIndirectFreeKick:
				{
					return new IndirectFreeKick(_id, false);
				}
				case EventNodeID.eEventDirectFreeKick:
				{
					return new DirectFreeKick(_id, false);
				}
				case EventNodeID.eEventCornerKick:
				{
					return new CornerKick(_id, false);
				}
				case EventNodeID.eEventShoot:
				{
					return new Shoot(_id, false);
				}
				case EventNodeID.eEventPunchingGK:
				{
					return new PunchingGK(_id, false);
				}
				case EventNodeID.eEventCrossbar:
				{
					return new Crossbar(_id, false);
				}
				case EventNodeID.eEventMarking:
				{
					return new Marking(_id, false);
				}
				case EventNodeID.eEventBodyCheck:
				{
					return new BodyCheck(_id, false);
				}
				case EventNodeID.eEventTackle:
				{
					return new Tackle(_id, false);
				}
				case EventNodeID.eEventSlidingTackle:
				{
					return new SlidingTackle(_id, false);
				}
				case EventNodeID.eEventFreeKickShoot:
				{
					return new Shoot(_id, false);
				}
				case EventNodeID.eEventPenaltyKickShoot:
				{
					return new PenaltyKickShoot(_id, false);
				}
				case EventNodeID.eEventPenaltyKick:
				{
					return new PenaltyKick(_id, false);
				}
				// Game over and the four half-time ids all use the GameOver class and receive no
				// children in CreateEventTree.
				case EventNodeID.eEventGameOver:
				{
					return new GameOver(_id);
				}
				case EventNodeID.eEvent1stHalfTime:
				{
					return new GameOver(_id);
				}
				case EventNodeID.eEvent2ndHalfTime:
				{
					return new GameOver(_id);
				}
				case EventNodeID.eEvent1stHalfExtraTime:
				{
					return new GameOver(_id);
				}
				case EventNodeID.eEvent2ndHalfExtraTime:
				{
					return new GameOver(_id);
				}
				case EventNodeID.eEventSubstitution:
				{
					return new EventNodeSubstitution(_id, false);
				}
				// Unlisted ids yield null rather than an exception.
				default:
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Setter signature used by LoadRolePenalty: the parsed position, a column index from 0 to
		/// 23 and the integer read for that column.
		/// </summary>
		public delegate void SetPenaltyValue(Position pos, int column, int value);

		/// <summary>
		/// Collapses the left-centre and right-centre variants onto their central position and
		/// leaves wide and keeper positions unchanged. Example: LCB and RCB become CB, and LS and
		/// RS become ST.
		/// </summary>
		public static Position GetRepresentativePosition(Position pos)
		{
 			switch (pos)
 			{
 				case Position.GK:
					return Position.GK;
 
 				case Position.LB:
					return Position.LB;
        		case Position.LCB:
 				case Position.CB:
 				case Position.RCB:
 					return Position.CB;
 				case Position.RB:
					return Position.RB;
				case Position.LDM:
		 			return Position.LDM;
 				case Position.LCDM:
 				case Position.CDM:
 				case Position.RCDM:
 					return Position.CDM;
				case Position.RDM:
					return Position.RDM;
 				case Position.LM:
					return Position.LM;
 				case Position.LCM:
 				case Position.CM:
 				case Position.RCM:
 					return Position.CM;
 				case Position.RM:
					return Position.RM;
				case Position.LAM:
					return Position.LAM;
 				case Position.LCAM:
 				case Position.CAM:
 				case Position.RCAM:
 					return Position.CAM;
				case Position.RAM:
					return Position.RAM;
				case Position.LS:
 				case Position.ST:
 				case Position.RS:
 					return Position.ST;
 				// Any value not listed, including undefined enum values, falls back to GK.
 				default:
 					return Position.GK;
 			}
		}


		/// <summary>
		/// Groups every position into one of six categories; for example, all five DMF positions,
		/// wide ones included, map to DMF. Unlisted values fall back to GK.
		/// </summary>
		public static PositionCategory GetCategorizedPosition(Position pos)
		{
			switch (pos)
			{
				case Position.GK:
					return PositionCategory.GK;

				case Position.LB:
				case Position.LCB:
				case Position.CB:
				case Position.RCB:
				case Position.RB:
					return PositionCategory.DF;

				case Position.LDM:
				case Position.LCDM:
				case Position.CDM:
				case Position.RCDM:
				case Position.RDM:
					return PositionCategory.DMF;

				case Position.LM:
				case Position.LCM:
				case Position.CM:
				case Position.RCM:
				case Position.RM:
					return PositionCategory.MF;

				case Position.LAM:
				case Position.LCAM:
				case Position.CAM:
				case Position.RCAM:
				case Position.RAM:
					return PositionCategory.AMF;

				case Position.LS:
				case Position.ST:
				case Position.RS:
					return PositionCategory.FW;

				default:
					return PositionCategory.GK;
			}

		}

		/// <summary>
		/// Translates a short text code into a Position; only the fourteen codes listed are
		/// recognised, and each maps to a central or wide position, never to a left-centre or
		/// right-centre variant.
		/// </summary>
		public static Position GetPositionFromString(string sPos)
		{
			switch (sPos)
			{
				case "GK":
					return Position.GK;
				case "DL":
					return Position.LB;
				case "DC":
					return Position.CB;
				case "DR":
					return Position.RB;
				case "DML":
					return Position.LDM;
				case "DMC":
					return Position.CDM;
				case "DMR":
					return Position.RDM;
				case "ML":
					return Position.LM;
				case "MC":
					return Position.CM;
				case "MR":
					return Position.RM;
				case "AML":
					return Position.LAM;
				case "AMC":
					return Position.CAM;
				case "AMR":
					return Position.RAM;
				case "ST":
					return Position.ST;
				// Unknown codes, including null and differently cased text, yield GK without any
				// error, so a misspelt row silently lands on the keeper.
				default:
					return Position.GK;
			}
		}

		/// <summary>
		/// Reads a table in which each row is a position code followed by 24 integers and passes
		/// every value to SetValueCallback. Returns true only if every row parses; on the first
		/// exception it logs and returns false, and values already passed to the callback stay
		/// passed.
		/// </summary>
		public static bool LoadRolePenalty(string[] rows, SetPenaltyValue SetValueCallback)
		{
			// Fixed count: columns after the 25th are ignored, and a row with fewer columns throws
			// IndexOutOfRangeException and fails the whole load.
			int nColumn = 24;
			try
			{
				// As in InitializeEventNodes, the final entry of rows is skipped, so the caller's
				// split must leave a trailing empty element.
				for (int i = 0; i < rows.Length - 1; ++i)
				{
					//행렬
					string[] columns = rows[i].Split('|');

					int _index = 0;
					Position pos = GetPositionFromString(columns[_index++]);

					for (int j = 0; j < nColumn; ++j)
					{
						// Column j + 1 feeds index j because column 0 holds the position code.
						// Example: "DC|5|0|…" calls the setter with (CB, 0, 5) and then (CB, 1,
						// 0).
						int _value = Convert.ToInt32(columns[j + 1]);
						SetValueCallback(pos, j, _value);
					}
				}
				return true;
			}
			catch (Exception e)
			{
				F1Logger.Logger.LogError("[SimPreparer::LoadRolePenaltyProb]" + e.ToString());
				return false;
			}
		}

		//////////////////////////////////////////////////////////////////////////////////
		/// 8. 시뮬 파라미터 ini
		/// ////////////////////////////////////////////////////////////////////////

		void LoadSimulationParam()
		{
			// Assigns a fixed goal ratio of 2.0 to the shared SimulationParam.
			SimulationParam.GoalRatioParam = 2.0f;
		}

		/// <summary>
		/// Simulation settings object; LoadSimulationParam writes GoalRatioParam into it.
		/// </summary>
		public SimulationParameter SimulationParam;

		/// <summary>
		/// Twelve outer slots, like the area arrays above; the inner arrays are null until
		/// assigned.
		/// </summary>
		public EventNode[][] disableEventInArea = new EventNode[12][];

		/// <summary>
		/// Reset to false at the start of each parse and set to true only when InitializeEventNodes
		/// succeeds, so it stays false after any failed parse.
		/// </summary>
		public bool isLoaded =false;
	}
}
