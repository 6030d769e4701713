/*
 * Fills one user panel of the friendly-match popup with team name, team score, emblem and jersey,
 * or clears it. The three overloads take no user, a UserInfo or a FriendInfo.
 */
using UnityEngine;

public class FriendlyMatchUserInfo : MonoBehaviour {
    public UILabel labelTeamScore;
    public UILabel labelUserName;
    public UITexture textureEmblem;
    public UITexture textureJersey;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Clearing hides the emblem and jersey objects rather than building empty textures.
    /// </summary>
    public void InitLabel() {
        labelTeamScore.text = string.Empty;
        labelUserName.text = string.Empty;
        textureEmblem.gameObject.SetActive (false);
        textureJersey.gameObject.SetActive (false);
    }

    public void InitLabel(UserInfo info) {
        Util.ShortenLabelText(this.labelUserName, info.StrTeamName);
        labelTeamScore.text = (info.TeamStatForDisplay).ToString();

        SmallEmblemUi.Build(textureEmblem, info.TeamEmblem);
        // The local user's own panel uses the home jersey and any other user gets the away jersey.
        // The FriendInfo overload below always uses the away jersey.
        if (info.CSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN) {
            SmallJerseyUi.Build(textureJersey, info.nHomeJersey);
        } else {
            SmallJerseyUi.Build(textureJersey, info.nAwayJersey);
        }
    }

    public void InitLabel(FriendInfo info) {
        Util.ShortenLabelText(this.labelUserName, info.StrTeamName);
        labelTeamScore.text = (info.TeamStatForDisplay).ToString();
        SmallEmblemUi.Build(textureEmblem, info.TeamEmblem);
        SmallJerseyUi.Build(textureJersey, info.nAwayJersey);
    }

}
