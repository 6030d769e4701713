/*
 * Holds two public static limit values: a team score total and a per-grade array.
 */
using UnityEngine;

namespace Constant
{
	public static class Limit
	{
		public static int TotalScoreOfTeam = 50000;
		public static int[] StatsPerStarGrade = new int[] {1,1000,1200,1400,1600};
	}
}
