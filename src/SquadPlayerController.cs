/*
 * Switches between detail tabs: each On handler calls SetUIData, which shows only the group named
 * by its argument and hides the rest. Player, Defense, Offense and Physical must be assigned; a
 * null Statistics or Etc is skipped.
 */
using UnityEngine;

public class SquadPlayerController : MonoBehaviour
{
    public GameObject Player;
    public GameObject Statistics;
    public GameObject Defense;
    public GameObject Offense;
    public GameObject Physical;
    public GameObject Etc;

    void Start()
    {

    }

    void SetUIData(string WithoutName)
    {
     
        // Only the group whose name matches the argument is activated. SetUIData("defense") leaves
        // just Defense active, and a name that matches no group hides them all.
        if (WithoutName != "player")
            Player.SetActive(false);
        else if (WithoutName == "player")
            Player.SetActive (true);

        if( Statistics )
        {
            if( WithoutName != "statistics")
                Statistics.SetActive( false );
            else if(WithoutName == "statistics")
                Statistics.SetActive( true );
        }


        if (WithoutName != "defense")
            Defense.SetActive(false);
        else if (WithoutName == "defense")
            Defense.SetActive(true);

        if (WithoutName != "offense")
            Offense.SetActive(false);
        else if (WithoutName == "offense")
            Offense.SetActive(true);

        if (WithoutName != "physical")
            Physical.SetActive(false);
        else if (WithoutName == "physical")
            Physical.SetActive(true);

        if( Etc )
        {
            if(WithoutName != "etc")
                Etc.SetActive(false);
            else if(WithoutName == "etc")
                Etc.SetActive(true);
        }
    }

    public void OnPlayer()
    {
        SetUIData("player");
    }

    public void OnStatistics()
    {
        SetUIData("statistics");
    }

    public void OnDefense()
    {
        SetUIData("defense");
    }

    public void OnOffense()
    {
        SetUIData("offense");
    }

    public void OnPhysical()
    {
        SetUIData("physical");
    }

    public void OnEtc()
    {
        SetUIData("etc");
    }
}
