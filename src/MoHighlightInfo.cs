/*
 * Fills one highlight row from a MatchHighlight: the time label, the player's surname looked up by
 * player ID, and a background, icon and action text chosen per highlight type. Finally, the icon
 * is moved depending on whether any action text is left, so rows without a label close the gap.
 */
using UnityEngine;
using F1SimulationEngine;
public class MoHighlightInfo : MonoBehaviour {
	public UISprite bg;
	public UISprite icon;
	public UILabel labelAction;
	public UILabel labelMessage;
	public UILabel labelTime;

	public UIAtlas[] iconAtlas;
	public float[] iconPos;
	public Color[] actionColor;
	public string[] actionStrings;

	public void SetData(MatchHighlight info) {
		icon.gameObject.SetActive (info.Type != HIGHLIGHT.LINE && info.Type != HIGHLIGHT.SHOOTOUT_GOAL);
		float tScale = 25;
		if (info.Type != HIGHLIGHT.SHOOTOUT_GOAL && info.Type != HIGHLIGHT.SHOOTOUT_NO_GOAL) {
			// EventTime is in seconds and is rounded to whole minutes, then right-aligned in three
			// characters. For example, 5400 shows " 90'".
			labelTime.text =  string.Format("{0,3}'", Mathf.RoundToInt(info.EventTime / 60f));
			// Times from 100 minutes on (6000 seconds) need three digits, so the label is shrunk
			// from scale 25 to 20.
			if (info.EventTime >= 100 * 60) {
				tScale = 20;
			}
		} else {
			// Shootout highlights have no minute and always use the smaller scale.
			labelTime.text = "PK'";
			tScale = 20;
		}

		labelTime.transform.localScale = new Vector3 (tScale, tScale, tScale);

		TFPlayer playerInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo (info.nPlayerID);
		F1SimulationEngine.TFPlayerConstAttr attr = playerInfo.caConstAttr;
		labelMessage.ShortenText (attr.sLastName, "...");

		switch(info.Type) {
		case HIGHLIGHT.GOAL: {
			bg.spriteName = "list_blue";
			// iconAtlas index 0 serves ball, assist and substitution icons. Index 1 serves cards
			// and injuries, and those cases clear the action text.
			icon.atlas = iconAtlas[0];
			icon.spriteName = "soccer-ball";
			labelAction.text = actionStrings[0];
			labelAction.color = actionColor[0];
			break;
		}
		case HIGHLIGHT.SHOOTOUT_GOAL: {
			bg.spriteName = "list_blue";
			icon.atlas = iconAtlas[0];
			icon.spriteName = "soccer-ball";
			labelAction.text = actionStrings[0];
			labelAction.color = actionColor[0];
			break;
		}
		case HIGHLIGHT.ASSIST: {
			bg.spriteName = "list_blue";
			icon.atlas = iconAtlas[0];
			icon.spriteName = "i_assist";
			labelAction.text =actionStrings[3];
			labelAction.color = actionColor[0];
			break;
		}
		case HIGHLIGHT.SUBSTITUTE_IN: {
			bg.spriteName = "list_green";
			icon.atlas = iconAtlas[0];
			icon.spriteName = "i_in";
			labelAction.text = actionStrings[1];
			labelAction.color = actionColor[1];
			break;
		}
		case HIGHLIGHT.SUBSTITUTE_OUT: {
			bg.spriteName = "list_green";
			icon.atlas = iconAtlas[0];
			icon.spriteName = "i_out";
			labelAction.text = actionStrings[2];
			labelAction.color = actionColor[2];
			break;
		}
		case HIGHLIGHT.YELLOW_CARD: {
			bg.spriteName = "list_yellow";
			icon.atlas = iconAtlas[1];
			icon.spriteName = "card_yellow";
			labelAction.text = string.Empty;
			break;
		}
		case HIGHLIGHT.RED_CARD: {
			bg.spriteName = "list_yellow";
			icon.atlas = iconAtlas[1];
			icon.spriteName = "card_red";
			labelAction.text = string.Empty;
			break;
		}
		case HIGHLIGHT.INJURY_LIGHT: {
			bg.spriteName = "list_red";
			icon.atlas = iconAtlas[1];
			icon.spriteName = "injury_green";
			labelAction.text = string.Empty;
			break;
		}
		case HIGHLIGHT.INJURY_SERIOUS: {
			bg.spriteName = "list_red";
			icon.atlas = iconAtlas[1];
			icon.spriteName = "injury_red";
			labelAction.text = string.Empty;
			break;
		}
		case HIGHLIGHT.SHOOTOUT_NO_GOAL: {
			bg.spriteName = "list_blue";
			icon.atlas = iconAtlas[0];
			icon.spriteName = "soccer-pkball";
			labelAction.text = actionStrings[0];
			labelAction.color = actionColor[0];
			break;
		}
		}

		// An empty action text hides the label and moves the icon to the alternate position
		// iconPos[1].
		if(string.IsNullOrEmpty(labelAction.text)) {
			icon.transform.SetLocalPositionX(iconPos[1]);
			labelAction.gameObject.SetActive (false);
		} else {
			icon.transform.SetLocalPositionX(iconPos[0]);
			labelAction.gameObject.SetActive(true);
		}
		icon.gameObject.SetActive(true);
		icon.MakePixelPerfect();
	}
}
