/*
 * Pushes one home and away pair of match statistics into each StatsSetter row. Tackles, passes and
 * possession are shown as percentages of the pair's total, and the rest as raw counts.
 */
using UnityEngine;

public class StatisticsUpdater : MonoBehaviour {
	public StatsSetter corners;
	public StatsSetter posession;
	public StatsSetter	totalShot;	
	public StatsSetter	shotEfficiency;
	public StatsSetter	shotOnTarget;
	public StatsSetter	pass;
	public StatsSetter	saves;
	public StatsSetter	tackles;
	public StatsSetter	freeKicks;
	
	void Start () {
	}
	
	public void UpdateStatistics( MatchStatistics	home, MatchStatistics away ){
		corners.SetStats( home.CornerKick, away.CornerKick );
		shotOnTarget.SetStats( home.ValidShootCount, away.ValidShootCount );
		freeKicks.SetStats( home.Freekick, away.Freekick );
		tackles.SetStatsUsingPecent( home.Tackle, away.Tackle );
		pass.SetStatsUsingPecent( home.PassCount, away.PassCount );
		totalShot.SetStats( home.ShootCount, away.ShootCount );
		saves.SetStats( home.SuperSave, away.SuperSave );

		
		posession.SetStatsUsingPecent( home.Posession, away.Posession );
		
		// Goals per shot on target as a truncated percent, or 0 with no shots on target; for
		// example, 2 goals from 3 gives 66.
		int nShootEfficiencyHome = (0 >= home.ValidShootCount) ? 0 : (int)((float)home.Goal/(float)home.ValidShootCount * 100.0);
		int nShootEfficiencyAway = (0 >= away.ValidShootCount) ? 0 : (int)((float)away.Goal/(float)away.ValidShootCount * 100.0);
		shotEfficiency.SetStats( nShootEfficiencyHome, nShootEfficiencyAway );
	}
}
