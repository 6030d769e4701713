/*
 * Fills one highlight card for a match event. Awake looks up the home and away player-list
 * controllers in the scene. SetMatchHighlight picks the icon, background, caption and caption
 * color by event type, writes the event minute or PK, and shows the player's last name from
 * permanent data, shortened.
 */
using UnityEngine;

public class HighlightOrganizer : MonoBehaviour {
    public UILabel playerName;
    public UILabel adjective;
    public UISprite bg;
    public UISprite icon;
    public UILabel time;

    public PVE_Player_UI_Controller pveControllerHome;
    public PVE_Player_UI_Controller pveControllerAway;

    /// <summary>
    /// Colors are RGB values over 255. Blue is used for goals, misses and assists, red for
    /// substitution out, and green for substitution in.
    /// </summary>
    Color colorGoal = new Color(37f / 255f, 186f / 255f, 255f / 255f);
    Color colorOut = new Color(255f / 255f, 14f / 255f, 0f / 255f);
    Color colorIn = new Color(120f / 255f, 232f / 255f, 0f / 255f);

    void Awake() {
        try {
            // The Find chain throws if the home list or its children are missing. The catch only
            // logs, so both controllers keep whatever was assigned in the inspector.
            if (GameObject.Find("PlayerList_UI_Home").transform.FindChild("MatchPlayerList_Slider").FindChild("Grid")) {
                pveControllerHome = GameObject.Find("PlayerList_UI_Home").transform.FindChild("MatchPlayerList_Slider").FindChild("Grid").GetComponent<PVE_Player_UI_Controller>();
                pveControllerAway = GameObject.Find("PlayerList_UI_Away").transform.FindChild("MatchPlayerList_Slider").FindChild("Grid").GetComponent<PVE_Player_UI_Controller>();
            }
        }
        catch {
            Debug.Log("HighLight Organizer Set MatchResultPopup");
        }
    }

    // 하이라이트 리스트 창 표시 내용 하이라이트 이밴트 의 플레이어에 슬롯 데이터를 가져와 표시한다.
    internal void SetMatchHighlight(MatchHighlight MatchHighlight) {
        // Red and yellow cards and both injury types set only the icon and background, so the
        // caption text and color stay as the prefab has them. An event type with no case here
        // changes neither icon nor background.
        switch (MatchHighlight.Type) {
            case HIGHLIGHT.GOAL:
            case HIGHLIGHT.SHOOTOUT_GOAL:
                icon.spriteName = "History-ball";
                bg.spriteName = (MatchHighlight.IsHomeTeam ? "History left-goal" : "History right-goal");
                adjective.text = "GOAL";
                adjective.color = colorGoal;
                break;

            // A missed shootout kick uses the goal background and goal color, with the penalty
            // icon and MISS as caption.
            case HIGHLIGHT.SHOOTOUT_NO_GOAL:
                icon.spriteName = "History-pk";
                bg.spriteName = (MatchHighlight.IsHomeTeam ? "History left-goal" : "History right-goal");
                adjective.text = "MISS";
                adjective.color = colorGoal;
                break;

            case HIGHLIGHT.ASSIST:
                icon.spriteName = "History-assist";
                bg.spriteName = (MatchHighlight.IsHomeTeam ? "History left-goal" : "History right-goal");
                adjective.text = "Assist";
                adjective.color = colorGoal;
                break;

            case HIGHLIGHT.RED_CARD:
                icon.spriteName = "History-red card";
                bg.spriteName = (MatchHighlight.IsHomeTeam ? "History left-card" : "History right-card");
                break;

            case HIGHLIGHT.YELLOW_CARD:
                icon.spriteName = "History-yellow card";
                bg.spriteName = (MatchHighlight.IsHomeTeam ? "History left-card" : "History right-card");
                break;

            case HIGHLIGHT.INJURY_SERIOUS:
                icon.spriteName = "History-emergency_red";
                bg.spriteName = (MatchHighlight.IsHomeTeam ? "History left-Injury" : "History right-Injury");
                break;

            case HIGHLIGHT.INJURY_LIGHT:
                icon.spriteName = "History-emergency_green";
                bg.spriteName = (MatchHighlight.IsHomeTeam ? "History left-Injury" : "History right-Injury");
                break;

            case HIGHLIGHT.SUBSTITUTE_IN:
                icon.spriteName = "icon-in";
                bg.spriteName = (MatchHighlight.IsHomeTeam ? "History left-out,in" : "History right-out,in");
                adjective.text = "IN";
                adjective.color = colorIn;
                break;

            case HIGHLIGHT.SUBSTITUTE_OUT:
                icon.spriteName = "icon-out";
                bg.spriteName = (MatchHighlight.IsHomeTeam ? "History left-out,in" : "History right-out,in");
                adjective.text = "OUT";
                adjective.color = colorOut;
                break;
        }
        // After the icon is resized to its sprite, the time label shows EventTime divided by 60
        // and rounded; for example, 2710 gives 45.17, shown as 45". Shootout events show PK
        // instead of a minute.
        icon.MakePixelPerfect();

        // 승부차기가 아닐 경우만 시간 표시
        if (MatchHighlight.Type != HIGHLIGHT.SHOOTOUT_GOAL && MatchHighlight.Type != HIGHLIGHT.SHOOTOUT_NO_GOAL)
            time.text = Mathf.RoundToInt(MatchHighlight.EventTime / 60f).ToString() + "\"";
        else
            time.text = "PK" + "\"";

        // The player is looked up by ID. The last name is passed by ref to CheckNameLength with 9
        // and 11, which may rewrite it before it is displayed.
        TFPlayer playerInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(MatchHighlight.nPlayerID);
        string _tmpString = playerInfo.caConstAttr.sLastName;
        UtilObject.UniqueInstance.CheckNameLength(ref _tmpString, 9, 11);
        playerName.text = _tmpString;
    }
}
