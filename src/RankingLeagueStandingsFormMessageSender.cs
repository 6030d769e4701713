using UnityEngine;

/// <summary>
/// Placed on each form icon to report hover to the form controller with its slot index.
/// </summary>
public class RankingLeagueStandingsFormMessageSender : MonoBehaviour {

    public GameObject TargetObject;
	public int nIndex = 0;
	
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    void OnHover(bool isOver)
	{
		// Leaving an icon sends a reset rather than a hover for another slot.
		if (isOver == true)
			TargetObject.SendMessage("SendHoverUpdate", nIndex);
		else
			TargetObject.SendMessage("SendChangeOriginForm");
	}
}
