/*
 * Holds a reference to one standings setter; its lifecycle methods are empty.
 */
using UnityEngine;

public class RankingLeagueDataController : MonoBehaviour 
{
	public RankingLeagueStandingsSetter Setter1;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
