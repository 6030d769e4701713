/*
 * Shows a column of marker children from a list of flags, and hides the whole marker when no flag
 * is set.
 */
using UnityEngine;

public class MoCardMarker : MonoBehaviour {

    [SerializeField]
    private GameObject _LeagueMarkerParent;

    /// <summary>
    /// Expects exactly one flag per child of the marker parent; on a mismatch it logs and hides
    /// itself. With flags (false, true) and two children, only the second child shows and the
    /// marker stays visible.
    /// </summary>
    public void SetCard(params bool[] _cardS)
    {
        bool have = false;		

        Transform leagueMarkerParent = _LeagueMarkerParent.transform;

        int cardCount = _cardS.Length;		
        if (cardCount != leagueMarkerParent.childCount ){
            Debug.LogError("Cards length == children count");
            gameObject.SetActive(false);
            return;
        }

        for (int i=0; i< leagueMarkerParent.childCount; ++i){
            Transform cardObject = leagueMarkerParent.GetChild(i);
            bool enable = _cardS[i];
            cardObject.gameObject.SetActive(enable);
            have |= enable;
        }
        gameObject.SetActive(have);
        if (!have) return;

        leagueMarkerParent.GetComponent<VerticalLayout>().Reposition();
    }

    /// <summary>
    /// Uses the flags only to decide whether the marker itself is visible; every marker child is
    /// hidden whatever the flags say.
    /// </summary>
    public void SetMatchCard(params bool[] _cardS)
    {
        bool have = false;
        for(int index = 0; index < _cardS.Length; index++)
            have |= _cardS[index];

        gameObject.SetActive(have);
        Transform leagueMarkerParent = _LeagueMarkerParent.transform;
        for (int i=0; i< leagueMarkerParent.childCount; ++i){
            Transform cardObject = leagueMarkerParent.GetChild(i);
            cardObject.gameObject.SetActive(false);
        }
    }
}
